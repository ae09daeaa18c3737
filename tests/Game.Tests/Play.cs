using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Drives the game through the host's builders and commands, as a player (or the debug stage select) would.
static class Play
{
    /// <summary>
    /// Gathers all host output since the last Start, which replaces it; Run appends to it.
    /// </summary>
    public static string Log = "";

    /// <summary>Starts the program afresh (Title loaded).</summary>
    public static void Start(bool debug = false)
    {
        // UserData is static and ToStage sets all three, so they are reset here or a fresh start
        // would carry over the previous test's stage, mode and character.
        UserData.StartupMode = 0;
        UserData.StageId = 0;
        UserData.PlayCharaInfo = Chara(0);
        Log = GameHost.Start(debug);
    }

    public static string Run(params string[] commands)
    {
        // Commands run in the given order; only their joined output is returned.
        var output = string.Concat(commands.Select(GameHost.Run));
        Log += output;
        return output;
    }

    public static void Frames(int n) => Run("frames " + n);

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    public static void Until(Func<bool> done, int limit = 3000, string what = "condition")
    {
        // The condition is checked before each frame, so one that already holds costs no frame.
        for (int i = 0; i < limit; i++)
        {
            if (done()) return;
            Run("frames 1");
        }
        Assert.Fail($"{what} not reached in {limit} frames. Log:\n{Tail()}");
    }

    /// <summary>
    /// Only the last 3000 characters go into failure messages.
    /// </summary>
    public static string Tail() => Log.Length > 3000 ? Log.Substring(Log.Length - 3000) : Log;

    static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>Taps (Mouse0 down and up) until the story scene has gone.</summary>
    public static void SkipStory(int limit = 60)
    {
        // Each tap is followed by 20 frames; stops early once ADV has unloaded.
        for (int i = 0; i < limit && SceneManager.Loaded.Contains("ADV"); i++) Run("key Mouse0", "frames 20");
        Assert.DoesNotContain("ADV", SceneManager.Loaded);
    }

    /// <summary>Jumps to a stage as the debug stage select does (UserData.StageId, start mode STAGE, scene Main),
    /// plays through its story and waits until the player can start the game.</summary>
    public static void ToStage(int stageId, int charaId = 0, bool debug = false)
    {
        Start(debug);
        UserData.PlayCharaInfo = Chara(charaId);
        UserData.StageId = stageId;
        UserData.StartupMode = (int)Def.MODE.INGAME_STAGE;
        SceneManager.LoadScene("Main");
        // Main may open the stage's story first or go straight to play, so either counts as
        // loaded.
        Until(() => SceneManager.Loaded.Contains("Main") && (SceneManager.Loaded.Contains("ADV") || Active("GameUpdate")), what: "Main");
        SkipStory();
        Until(() => Active("GameUpdate"), what: "stage ready");
    }

    static CharacterInfo Chara(int id)
    {
        // The info table is loaded only when not loaded yet.
        if (!CharacterTable.checkCharaTable(CharacterTable.CharaTableType.Info)) CharacterTable.loadCharaInfoTable();
        return CharacterTable.getCharaInfoCharaId(id);
    }

    /// <summary>The first tap: the flipper opens and the main ball is launched.</summary>
    public static void StartGame()
    {
        Run("click TouchPanel");
        Assert.True(GamePlayer.getIsGameStart(), Tail());
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
