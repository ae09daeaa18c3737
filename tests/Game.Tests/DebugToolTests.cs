/*
 * Drives a debug-enabled game host through scripted commands (frames, clicks, key presses, held
 * buttons) and checks what each debug tool visibly does: the stage-select grid, keyboard cheats
 * inside a stage, the sound test menu, the speed buttons with the FPS readout, and the ADV debug
 * button. Each test starts its own host with Play.Start or Play.ToStage. It then reads results
 * from the log text that Play.Run returns, from scene objects, and from UserData and static
 * fields. Several tests end by asserting that Engine.ExceptionCount is zero, so any exception
 * thrown by game code during the run fails them.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The development build's debug tools (stage select, sound test, control settings and FPS, AdvDebug), through the host started with --debug.
public class DebugToolTests
{
    [Fact]
    public void Stage_grid_holds_the_table_worlds_and_areas_and_restarts_Main_at_the_chosen_stage()
    {
        Play.Start(debug: true);
        // The frames commands let the menus advance between clicks, and Play.Until then polls for
        // the grid instead of relying on a fixed delay.
        Play.Run("frames 10", "click Arcade", "frames 30", "click Start");
        Play.Until(() => GUI.Labels.Contains("1-1"), what: "stage grid");
        // The labels come in table order: ten entries, with worlds 1 and 7 split into areas.
        Assert.Equal(new[] { "1-1", "1-2", "1-3", "2-1", "3-1", "4-1", "5-1", "6-1", "7-1", "7-2" }, GUI.Labels);
        Play.Run("click 1-2", "frames 2");
        // Two frames after the click the choice is already stored: StartupMode is the in-game
        // stage mode, and StageId is 1, the zero-based position of 1-2 in the grid (1-1 is 0).
        Assert.Equal((int)Def.MODE.INGAME_STAGE, UserData.StartupMode);
        Assert.Equal(1, UserData.StageId);
        Play.Until(() => GameObject.Find("GameUpdate") != null, what: "stage 1-2");
        Assert.Contains("stage 1-2", Play.Run("state"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Debug_keys_toggle_boss_fire_banner_and_switch_and_bring_the_witch_and_a_pot_bonus()
    {
        // Stage 0 is entered with debug keys on; waiting until the start witch is disabled keeps
        // her entrance apart from the C key check below.
        Play.ToStage(0, debug: true);
        Play.Until(() => !Majo.instance.enabled, what: "start witch gone");
        // Z toggles the boss fire: the first press logs Effect113 and creates a BossBurning, and
        // the second press removes it.
        Assert.Contains("[sound] Effect113", Play.Run("key Z"));
        Assert.NotNull(Object.FindObjectOfType<BossBurning>());
        Play.Run("key Z");
        Assert.Null(Object.FindObjectOfType<BossBurning>());

        // X shows the stage ID banner, and 120 frames (2 s at 60 fps) later the StageID object is
        // gone.
        Play.Run("key X");
        Assert.Equal("1-2", Play.Find<Text>("StageIDText").text);
        Play.Frames(120);
        Assert.Null(GameObject.Find("StageID"));

        Play.Run("key C");
        Assert.True(Majo.instance.enabled);
        Assert.Contains("[majo] drop item EXTENED", Play.Run("frames 60"));

        // V adds one switch gimmick and a second V removes it, so counts are compared with the
        // number taken before.
        int switches = Object.FindObjectsOfType<GMSwitch>().Length;
        Play.Run("key V");
        Assert.Equal(switches + 1, Object.FindObjectsOfType<GMSwitch>().Length);
        Play.Run("key V");
        Assert.Equal(switches, Object.FindObjectsOfType<GMSwitch>().Length);

        Play.Run("key B", "key B");
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "PotBonus(Clone)"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Sound_test_picks_BGM_and_its_third_entry_and_Space_plays_it()
    {
        Play.Start(debug: true);
        // From the starting type, Down moves to BGM and two Rights step the entry from 0 to 2. The
        // state line marks the cursor row with an arrow and shows type, index and tag.
        Play.Run("frames 5", "key DownArrow", "key RightArrow", "key RightArrow");
        Assert.Contains("->  BGM   :2, BGM10", Play.Run("state"));
        Assert.Contains("[sound] BGM10 (loop)", Play.Run("key Space"));
    }

    [Fact]
    public void Sound_test_wraps_types_and_entries_repeats_a_held_key_and_plays_nothing_for_jingles()
    {
        Play.Start(debug: true);
        Play.Frames(5);
        // The SE count and tag names come from SoundTable's debug accessors, so the expected lines
        // follow the table instead of fixed strings.
        int count = SoundTable.DbgGetNum(SoundTable.SoundType.E_SE);
        string Se(int i) => $"->  SE    :{i}, {SoundTable.DbgGetTagName(SoundTable.SoundType.E_SE, i)}";
        // Left from entry 0 wraps to the last entry (count - 1), and Right from there wraps back
        // to 0.
        Play.Run("key LeftArrow");
        Assert.Contains(Se(count - 1), Play.Run("state"));
        Play.Run("key RightArrow");
        Assert.Contains(Se(0), Play.Run("state"));
        // Right held for 70 frames moves from 0 to entry 10, so a held key repeats the step
        // instead of moving once.
        Play.Run("key RightArrow 70");
        Assert.Contains(Se(10), Play.Run("state"));
        Assert.Contains("[sound] " + SoundTable.DbgGetTagName(SoundTable.SoundType.E_SE, 10), Play.Run("key Space"));

        Play.Run("key UpArrow");
        Assert.Contains("->  VOICE :0, ", Play.Run("state"));
        Play.Run("key UpArrow");
        Assert.Contains("->  JINGLE:0, ", Play.Run("state"));
        Assert.DoesNotContain("[sound]", Play.Run("key Space"));
        // Two Downs return to SE still at entry 10, so each type keeps its own selected entry.
        Play.Run("key DownArrow", "key DownArrow");
        Assert.Contains(Se(10), Play.Run("state"));
    }

    /// <summary>
    /// Writes Operation's private static speedtype_type by reflection. The value is in tenths: 100
    /// shows as 10.0.
    /// </summary>
    static void SetSpeed(int value) => typeof(Operation).GetField("speedtype_type", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    [Fact]
    public void Speed_buttons_change_the_speed_shown_and_the_debug_screen_shows_the_FPS()
    {
        // The speed is a static field and survives between stages, so it is set before entering.
        SetSpeed(100);
        Play.ToStage(0, debug: true);
        const string speed = "SpeedType/text | text スピード ";
        Assert.Contains(speed + "10.0 ", Play.Run("show Operation"));
        // One held frame on SpeedAdd raises 10.0 to 10.1 (101), and one on SpeedSub returns it to
        // 10.0.
        Play.Run("hold SpeedAdd 1");
        Assert.Contains(speed + "10.1 ", Play.Run("show Operation"));
        Play.Run("hold SpeedSub 1");
        Assert.Contains(speed + "10.0 ", Play.Run("show Operation"));
        var state = Play.Run("state");
        // Inside a stage the debug screen shows the FPS, 60.0 under the host, and no longer the
        // sound test.
        Assert.Contains("\nFPS:60.0", state);
        Assert.DoesNotContain("Sound Test", state);
    }

    [Fact]
    public void Speed_steps_faster_while_held_and_wraps_between_0_and_500()
    {
        SetSpeed(100);
        Play.ToStage(0, debug: true);
        var speed = Play.Find<Text>("Canvas/Operation/OperationPanel/SpeedType/text");
        // Sixty held frames take 100 to 115, which is 15 steps in all.
        Play.Run("hold SpeedAdd 60");
        Assert.StartsWith("スピード\n11.5\n", speed.text);
        // The range wraps: one step up from 500 gives 0.0, and one step down from 0 gives 50.0,
        // the top value of 500.
        SetSpeed(500);
        Play.Run("hold SpeedAdd 1");
        Assert.StartsWith("スピード\n0.0\n", speed.text);
        Play.Run("hold SpeedSub 1");
        Assert.StartsWith("スピード\n50.0\n", speed.text);
        // Resets the static so a later test does not start at 500.
        SetSpeed(100);
    }

    [Fact]
    public void AdvDebug_button_plays_the_1_1_story_over_the_title_one_at_a_time()
    {
        Play.Start(debug: true);
        Play.Run("frames 30", "click ADV Debug");
        Play.Until(() => Play.Find<Text>("TalkMsg")?.text == "The magic mirror is calling me...", what: "1-1 story");
        // A second click while the story runs starts nothing new, so there is still a single
        // AdvManager.
        Play.Run("click ADV Debug", "frames 5");
        Assert.Single(Object.FindObjectsOfType<AdvManager>());
        Play.SkipStory();
        Assert.NotNull(GameObject.Find("MenuMain"));
        // After the story is skipped the title menu is back, and a further click loads the ADV
        // scene again.
        Play.Run("click ADV Debug", "frames 5");
        Assert.Contains("ADV", SceneManager.Loaded);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
