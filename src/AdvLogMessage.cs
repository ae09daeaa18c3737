/*
 * Fills a log entry's name and message Text fields, and compares entries by rounded local y so
 * that higher entries sort first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メッセージログ表示クラス
/// </summary>
public class AdvLogMessage : MonoBehaviour
{
    [SerializeField]
    private Text talkMsg;
    [SerializeField]
    private Text talkName;

    /// <summary>
    /// ログ更新
    /// </summary>
    /// <param name="talkName">表示名</param>
    /// <param name="talkMsg">メッセージ</param>
    public void setLogMsg(string talkName, string talkMsg)
    {
        this.talkName.text = talkName;
        this.talkMsg.text = talkMsg;
    }

    /// <summary>
    /// ソート比較
    /// </summary>
    public static int sortCompare(AdvLogMessage obj_0, AdvLogMessage obj_1)
    {
        // Adding 0.5 before truncation rounds positive y to the nearest integer.
        int x = (int)(obj_0.gameObject.transform.localPosition.y + 0.5f);
        int y = (int)(obj_1.gameObject.transform.localPosition.y + 0.5f);
        // The negated difference sorts in descending order: y 10 versus 5 returns -5.
        return -(x - y);
    }
}
