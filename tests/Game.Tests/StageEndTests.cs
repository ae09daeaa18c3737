/*
 * Drives the Main scene through each way a stage can end and checks what each ending leaves
 * behind: the result tally, the interstitial ad, the achievement and leaderboard reports, the
 * ending story, and the dead and continue flow. The helpers build the scenarios. Clear1_2 and
 * BeatBoss bring the game to STAGE_CLEAR, ResultShown waits until the Result tally has finished,
 * and NextStageReady waits until the wanted stage is running. Lose brings GameSystem to DEAD
 * either by running the timer out or by sending the main ball into BottomKill. Every test ends by
 * checking that Engine.ExceptionCount stayed at zero.
 */
using System.Linq;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Stage clear, ending, losing, and the rules they rest on.
public class StageEndTests
{
    /// <summary>
    /// True while GameObject.Find can locate an object of that name; the tests use it to wait for
    /// panels such as Result and ContinueWindow to appear or go away.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Casts Social.Active to PlayGamesPlatform, so it throws if another social platform is active;
    /// the tests read its Scores and Achievements to see what the game reported.
    /// </summary>
    static PlayGamesPlatform Gpgs => (PlayGamesPlatform)Social.Active;

    /// <summary>Stage 1-2 played: its four normal blocks broken by the main ball.</summary>
    static void Clear1_2(bool signedIn = true)
    {
        // Stage id 1 is 1-2: world 0, area 1.
        Play.ToStage(1);
        // Signing in before StartGame lets the clear report its achievement and score; the
        // signed-out test passes false and checks that nothing is reported.
        if (signedIn) GlobalSingleton<SocialManager>.Instance.GoogleLogin();
        Play.StartGame();
        Play.Frames(30);
        // Breaking these four blocks empties the stage, and that is what clears it.
        Play.Run("hit Ball Block0", "hit Ball Block1", "hit Ball Block2", "hit Ball Block3");
    }

    static void ResultShown()
    {
        Play.Until(() => Active("Result"), what: "result");
        // Waits for the tally's end flag, then one frame more before the caller reads the texts or
        // taps.
        Play.Until(Play.Find<StageResultManager>("Result").isEnd, what: "tally end");
        Play.Frames(1);
    }

    /// <summary>The main ball hits the stage's boss until it burns and the stage is cleared.</summary>
    static void BeatBoss(string boss)
    {
        // Up to 60 rounds of one hit and ten frames, stopping early once STAGE_CLEAR is reached;
        // the assert below fails the test if 60 rounds were not enough.
        for (int i = 0; i < 60 && GameSystem.instance.GetGameStatus() != GameSystem.GameState.STAGE_CLEAR; i++)
            Play.Run($"hit Ball {boss}(Clone)", "frames 10");
        Assert.Equal(GameSystem.GameState.STAGE_CLEAR, GameSystem.instance.GetGameStatus());
    }

    /// <summary>
    /// The restart tests pass the same id they started on, so reaching the id is not enough on its
    /// own: GameUpdate must also be active again.
    /// </summary>
    static void NextStageReady(int stageId) => Play.Until(() => GameSystem.instance.GetStageId() == stageId && Active("GameUpdate"), what: "next stage");

    [Fact]
    public void Clearing_1_2_tallies_time_and_lives_then_a_tap_shows_the_ad_and_1_3_starts_with_the_reports()
    {
        Clear1_2();
        // Stage 1-2 does not lead to the ending, so the tap after the tally goes to the ad and to
        // 1-3.
        Assert.False(GameSystem.instance.flgNextEnding);
        // Taken before the tally so the shown number can be compared: 97.6 s left is expected as
        // "97", because the cast truncates.
        float left = StageTimer.instance.GetRemainTime();
        ResultShown();
        Assert.Equal(((int)left).ToString(), Play.Find<Text>("ResultText").text);
        Assert.Equal("4", Play.Find<Text>("ResultLives").text);
        // The interstitial is logged only after the tap on the result, not while the tally is
        // showing.
        Assert.DoesNotContain("[ads] interstitial", Play.Log);
        Play.Run("key Mouse0");
        Assert.Contains("[ads] interstitial", Play.Log);
        NextStageReady(2);
        Assert.Equal("1-3", Play.Find<Text>("WorldNoText").text);
        Assert.NotNull(GameObject.Find("Boss_00(Clone)"));
        // The reports are checked once 1-3 is running: the achievement log line, and a leaderboard
        // score equal to player 0's score.
        Assert.Contains("Achevement:1:2", Play.Log);
        Assert.Equal(GameSystem.instance.GetScore(0), Gpgs.Scores["LEADERBOARD_ID"]);
        Assert.False(GlobalSingleton<AdsManager>.Instance.GetOnAd());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Clearing_7_2_plays_the_ending_story_then_returns_to_Title_without_an_ad()
    {
        // Stage id 9 is 7-2, whose row sets flgNextEnding, so the flag is already true before play
        // starts.
        Play.ToStage(9);
        Assert.True(GameSystem.instance.flgNextEnding);
        Play.StartGame();
        Play.Frames(30);
        BeatBoss("Boss_07");
        ResultShown();
        Play.Run("key Mouse0");
        // TalkMsg may not exist yet, and the null-conditional keeps this wait from throwing.
        Play.Until(() => Play.Find<Text>("TalkMsg")?.text == "The witch is gone. The world is free again!", what: "ending story");
        Assert.True(GameObject.Find("Chara1").transform.localPosition.z < GameObject.Find("Chara0").transform.localPosition.z);
        Play.SkipStory();
        // Only Title stays loaded, and the ending path never shows the interstitial.
        Play.Until(() => SceneManager.Loaded.SequenceEqual(new[] { "Title" }), what: "Title");
        Assert.DoesNotContain("[ads] interstitial", Play.Log);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void A_world_clear_unlocks_the_character_achievement_and_reports_the_score()
    {
        // Stage id 2 is 1-3, the last area of world 1, played with character 1.
        Play.ToStage(2, charaId: 1);
        GlobalSingleton<SocialManager>.Instance.GoogleLogin();
        Play.StartGame();
        Play.Frames(30);
        BeatBoss("Boss_00");
        ResultShown();
        // A world clear unlocks exactly one achievement, ACHIEVEMENT_ID_09 at 100, already during
        // the tally and before any tap.
        Assert.Equal(100.0, Gpgs.Achievements["ACHIEVEMENT_ID_09"]);
        Assert.Single(Gpgs.Achievements);
        // The score reaches the leaderboard one frame after the tap.
        Play.Run("key Mouse0", "frames 1");
        Assert.Equal(GameSystem.instance.GetScore(0), Gpgs.Scores["LEADERBOARD_ID"]);
        NextStageReady(3);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Signed_out_nothing_is_reported_and_with_no_ad_loaded_the_next_stage_starts_anyway()
    {
        Clear1_2(signedIn: false);
        ResultShown();
        // The interstitial is replaced with one built from "none", so no ad is loaded, and the tap
        // must still go on to 1-3.
        GlobalSingleton<AdsManager>.Instance.Set("interstitial", new GoogleMobileAds.Api.InterstitialAd("none"));
        Play.Run("key Mouse0");
        NextStageReady(2);
        Assert.DoesNotContain("[ads] interstitial", Play.Log);
        Assert.DoesNotContain("Achevement", Play.Log);
        Assert.Empty(Gpgs.Scores);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>
    /// With "time" the timer is set to 1 s and started; any other value sends the main ball, found
    /// by its current name, into BottomKill.
    /// </summary>
    static void Lose(string how)
    {
        Play.StartGame();
        Play.Frames(30);
        if (how == "time") { StageTimer.instance.Init(1); StageTimer.instance.StartTimer(); }
        else Play.Run($"hit {GamePlayer.Instatns.GetMainBall().name} BottomKill");
        Play.Until(() => GameSystem.instance.GetGameStatus() == GameSystem.GameState.DEAD, what: "dead");
    }

    [Fact]
    public void Losing_the_main_ball_shows_the_dead_frames_uses_a_life_and_restarts_the_stage()
    {
        Play.ToStage(1);
        Lose("ball");
        // Five frames into DEAD, the character shows a sprite whose name starts with
        // player_00_0_4_.
        Play.Frames(5);
        var chara = Object.FindObjectOfType<PlayerCharacter>().Get<SpriteRenderer>("spriteRendere");
        Assert.StartsWith("player_00_0_4_", chara.sprite.name);
        NextStageReady(1);
        // The config gives 3 lives and the loss costs one, so 2 remain, both in the state and in
        // PlayerNumText; the restart brings back all four blocks and the full 120 s.
        Assert.Equal(2, GameSystem.instance.GetPlayerNum(0));
        Assert.Equal("2", Play.Find<Text>("PlayerNumText").text);
        Assert.Equal(4, BlockList.instance.GetLiveBlokeNum());
        Assert.Equal(120f, StageTimer.instance.GetRemainTime());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Time_up_uses_a_life_and_with_none_left_the_prompt_Yes_continues_with_the_lives_restored()
    {
        Play.ToStage(1);
        Lose("time");
        NextStageReady(1);
        // Time running out costs a life the same way, so 3 becomes 2.
        Assert.Equal(2, GameSystem.instance.GetPlayerNum(0));
        // With 0 lives, the next loss opens the continue prompt instead of restarting the stage.
        GameSystem.instance.SetPlayerNum(0, 0);
        Lose("ball");
        Play.Until(() => Active("ContinueWindow"), what: "continue prompt");
        // The first Yes, 15 frames later, does not restart yet; the restart with 3 lives is logged
        // only after the second Yes.
        Play.Run("click Yes", "frames 15");
        Assert.DoesNotContain("[dead] restart, lives 3", Play.Log);
        Play.Run("click Yes", "frames 10");
        Assert.Contains("[dead] restart, lives 3", Play.Log);
        NextStageReady(1);
        Assert.Equal(3, GameSystem.instance.GetPlayerNum(0));
        Assert.False(Active("ContinueWindow"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void With_no_lives_left_the_prompt_No_returns_to_Title()
    {
        Play.ToStage(1);
        GameSystem.instance.SetPlayerNum(0, 0);
        Lose("ball");
        Play.Until(() => Active("ContinueWindow"), what: "continue prompt");
        // Waits 15 frames before pressing No, then checks that Title alone is loaded and that the
        // banner is reported hidden.
        Play.Run("frames 15", "click No", "frames 10");
        Play.Until(() => SceneManager.Loaded.SequenceEqual(new[] { "Title" }), what: "Title");
        Assert.Contains("[dead] to title", Play.Log);
        Assert.Equal("hidden", PauseTests.Banner(Play.Log, "BANNER_ID"));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
