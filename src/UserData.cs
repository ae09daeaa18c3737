/*
 * Holds play session values in static fields that last for the whole run across scenes: the
 * selected character, the current stage and chapter ids, total play time, the maximum combo and a
 * startup mode.
 */
using UnityEngine;


public class UserData {

    // キャラクター情報
    private static CharacterInfo playCharaInfo = new CharacterInfo();
    public static CharacterInfo PlayCharaInfo
    {
        // Each read builds a new CharacterInfo from the stored one instead of returning the stored
        // reference, while the setter stores the given reference as is.
        get { return new CharacterInfo(playCharaInfo); }
        set { playCharaInfo = value; }
    }

    // プレイ中のステージのID
    private static int stageId = 0;
    public static int StageId
    {
        get { return stageId; }
        set { stageId = value; }
    }

    // プレイ中のステージのIDのチャプター部分
    private static int stageChapterId = 0;
    public static int StageChapterId
    {
        get { return stageChapterId; }
        set { stageChapterId = value; }
    }

    // 総プレイ時間
    private static int _totalPlayTime = 0;
    public static int TotalPlaytime
    {
        get { return (_totalPlayTime); }
        set { _totalPlayTime = value; }
    }
    // 最大コンボ数
    private static int _maxCombo = 0;
    public static int MaxCombo
    {        
        get { return (_maxCombo); }
        set { _maxCombo = value; }
    }

    // ほしつかれたときに使用（タイトル以外を押した場合：　0、タイトルボタンを押した場合：　１）
    private static int _startupMode = 0;
    public static int StartupMode
    {
        get { return (_startupMode); }
        set { _startupMode = value; }
    }
    public enum SM {
        STAGE = 2,  // ステージ指定で開始
    }
}
