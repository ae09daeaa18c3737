/*
 * Checks pausing during stage play through the Play driver: Escape or the pause button freezes the
 * stage timer, the ball and the enemies, and opens a menu that leads to the options panel.
 * Continue then runs a three-step countdown before play resumes. Each test starts the program
 * afresh with Play.ToStage. Banner reads the driver's shared Log to learn the last reported state
 * of each ad banner, and Movers takes position snapshots so a frozen frame can be compared with a
 * later one.
 */
using System.Linq;
using GoogleMobileAds.Api;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Pause and banners, and the rules they rest on.
public class PauseTests
{
    /// <summary>
    /// Brings stage 1-1 to live play with the ball launched, then runs 30 frames so enemies have
    /// appeared. The assertion fails the test early if none spawned, because the freeze checks
    /// compare enemy positions.
    /// </summary>
    static void Playing()
    {
        Play.ToStage(0);
        Play.StartGame();
        Play.Frames(30);
        Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());
    }

    /// <summary>
    /// The ball's position followed by each enemy's, in the order FindObjectsOfType returns them.
    /// Assert.Equal compares two snapshots element by element, so it relies on that order and the
    /// enemy count staying the same between calls.
    /// </summary>
    static Vector3[] Movers() => new[] { GameObject.Find("Ball").transform.position }
        .Concat(Object.FindObjectsOfType<Enemy>().Select(e => e.transform.position)).ToArray();

    /// <summary>
    /// True only for objects that exist and are active, since GameObject.Find skips inactive ones;
    /// the tests use it for menu parts that are switched on and off.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    [Fact]
    public void Escape_freezes_the_stage_shows_menu_and_options_and_continue_counts_3_2_1_then_resumes()
    {
        Playing();
        Play.Run("key Escape");
        Assert.Equal(GameSystem.GameState.PAUSE, GameSystem.instance.GetGameStatus());
        // Before options are opened, the pause menu shows Continue and GiveUp but not the options
        // panel.
        Assert.True(Active("Continue") && Active("GiveUp") && !Active("Option"));
        float time = StageTimer.instance.GetRemainTime();
        var movers = Movers();
        // 120 paused frames must leave the remaining time and every mover exactly where they were.
        Play.Frames(120);
        Assert.Equal(time, StageTimer.instance.GetRemainTime());
        Assert.Equal(movers, Movers());
        Play.Run("click OptionOpen");
        Assert.True(Active("BgmVolume") && Active("SeVolume") && Active("TypeA") && Active("TypeB"));
        // Continue hides its button and starts the TimeCount image at pause_count_0. It steps to
        // _1 and _2 at 60-frame intervals, and the state stays PAUSE until the third 60 frames end
        // and the menu goes.
        Play.Run("click OptionClose", "click Continue");
        var count = Play.Find<Image>("TimeCount");
        Assert.False(Active("Continue"));
        Assert.Equal("pause_count_0", count.sprite.name);
        Play.Frames(60);
        Assert.Equal("pause_count_1", count.sprite.name);
        Play.Frames(60);
        Assert.Equal("pause_count_2", count.sprite.name);
        Assert.Equal(GameSystem.GameState.PAUSE, GameSystem.instance.GetGameStatus());
        Play.Frames(60);
        Assert.False(Active("PauseMenu"));
        Assert.Equal(GameSystem.GameState.NORMAL, GameSystem.instance.GetGameStatus());
        // After 60 frames of normal play, the timer has dropped below the frozen value and the
        // movers have shifted.
        Play.Frames(60);
        Assert.True(StageTimer.instance.GetRemainTime() < time);
        Assert.NotEqual(movers, Movers());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Pause_freezes_the_boss_and_its_moves_go_on_after_the_countdown()
    {
        // Stage id 2 is the boss stage; 300 frames give the boss time to appear under the clone
        // name looked up below.
        Play.ToStage(2);
        Play.StartGame();
        Play.Frames(300);
        var boss = GameObject.Find("Boss_00(Clone)").transform;
        Play.Run("key Escape");
        var at = boss.position;
        Play.Frames(120);
        Assert.Equal(at, boss.position);
        // Continue plus 240 frames covers the 180-frame countdown and 60 more frames of play.
        Play.Run("click Continue", "frames 240");
        Assert.NotEqual(at, boss.position);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>The banner's last line in the output: shown, hidden or destroyed.</summary>
    public static string Banner(string log, string id)
    {
        // Returns the text after the prefix on the last log line starting with "[ads] banner <id>
        // ". Last throws if no such line exists, so the banner must have logged at least once. The
        // trailing space keeps an id from matching a longer id that begins with it.
        var line = $"[ads] banner {id} ";
        return log.Split('\n').Last(l => l.StartsWith(line)).Substring(line.Length);
    }
    /// <summary>
    /// Fetches the view named MiddleBannerView from the MiddleBanner component on Canvas; the
    /// give-up test expects null here once the view has been dropped.
    /// </summary>
    static BannerView Middle() => Play.Find<MiddleBanner>("Canvas").Get<BannerView>("MiddleBannerView");

    [Fact]
    public void The_bottom_banner_shows_in_play_and_the_pause_menu_swaps_it_for_the_middle_banner_and_back()
    {
        Play.ToStage(0);
        // Before play the bottom banner is shown and the middle one hidden. Pausing swaps them,
        // and the 180 frames after Continue (the full countdown) swap them back.
        Assert.Equal(("shown", "hidden"), (Banner(Play.Log, "BANNER_ID"), Banner(Play.Log, "MIDDLE_BANNER_ID")));
        Play.StartGame();
        Play.Run("click PauseButton");
        Assert.Equal(("hidden", "shown"), (Banner(Play.Log, "BANNER_ID"), Banner(Play.Log, "MIDDLE_BANNER_ID")));
        Play.Run("click Continue", "frames 180");
        Assert.Equal(("shown", "hidden"), (Banner(Play.Log, "BANNER_ID"), Banner(Play.Log, "MIDDLE_BANNER_ID")));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Give_up_drops_the_middle_banner_and_returns_to_Title()
    {
        Playing();
        Play.Run("click PauseButton");
        // The view is captured before giving up so its Visible flag can still be read after the
        // component has let it go.
        var middle = Middle();
        Play.Run("click GiveUp");
        Assert.False(middle.Visible);
        Assert.Null(Middle());
        // Loaded must hold exactly Title, so the stage scenes have to be unloaded, not just
        // covered.
        Play.Until(() => SceneManager.Loaded.SequenceEqual(new[] { "Title" }), what: "Title");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Escape_is_ignored_while_an_ad_is_on_otherwise_it_pauses_and_a_second_Escape_starts_the_countdown()
    {
        Playing();
        // With an ad marked as on, Escape is ignored and the state stays NORMAL.
        GlobalSingleton<AdsManager>.Instance.SetOnAd(true);
        Play.Run("key Escape");
        Assert.Equal(GameSystem.GameState.NORMAL, GameSystem.instance.GetGameStatus());
        GlobalSingleton<AdsManager>.Instance.SetOnAd(false);
        Play.Run("key Escape");
        Assert.Equal(GameSystem.GameState.PAUSE, GameSystem.instance.GetGameStatus());
        // A second Escape while paused acts like Continue: the countdown image appears and the
        // Continue button is hidden.
        Play.Run("key Escape");
        Assert.True(Active("TimeCount") && !Active("Continue"));
    }

    [Fact]
    public void Options_set_the_BGM_and_SE_volumes_and_type_B_mirrors_the_flipper_button_and_type_A_puts_it_back()
    {
        Playing();
        Play.Run("click PauseButton", "click OptionOpen");
        // BGM is set straight on the slider, while SE is set by a leftward drag on its slider.
        // Both must reach the audio manager, with the drag taking SE to 0.
        Play.Find<Slider>("BgmVolume").value = 0.25f;
        Play.Run("drag -100 0 10 SeVolume");
        Assert.Equal(0.25f, AudioManager.getBgmVolume());
        Assert.Equal(0f, AudioManager.getSeVolume());
        Play.Run("click OptionClose", "click Continue", "frames 180");
        // With SE at zero, breaking Block0 logs no sound line at all.
        Assert.DoesNotContain("[sound]", Play.Run("hit Ball Block0"));
        Play.Run("click PauseButton", "click OptionOpen");
        // The looping BGM source plays at the chosen 0.25.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.loop && s.volume == 0.25f);
        var button = GameObject.Find("FlipperMain").transform.Find("FlipperButton");
        float x = button.localPosition.x;
        // TypeB mirrors the button's x; pressing it twice must not flip it back, and TypeA
        // restores the original x.
        Play.Run("click TypeB");
        Assert.Equal(-x, button.localPosition.x);
        Play.Run("click TypeB");
        Assert.Equal(-x, button.localPosition.x);
        Play.Run("click TypeA");
        Assert.Equal(x, button.localPosition.x);
        // Reopening the panel must read the stored BGM volume back into the slider.
        Play.Run("click OptionClose", "click OptionOpen");
        Assert.Equal(0.25f, Play.Find<Slider>("BgmVolume").value);
    }
}
