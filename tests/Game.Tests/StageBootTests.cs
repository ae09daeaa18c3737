/*
 * Checks the way into a stage in three ways: direct entry to stage 1-1 through Play.ToStage, the
 * path from Title through the Arcade and Start buttons into the story, and the story scene's
 * character and talk components driven directly. Each test starts the program afresh and ends by
 * checking that no engine exceptions were raised.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Boot and stage build, and the story, from the menu as a new player would go.
public class StageBootTests
{
    [Fact]
    public void Main_boots_builds_stage_1_1_and_waits_for_the_player()
    {
        Play.ToStage(0);
        // Stage id 0 shows as 1-1, with seven live blocks, five Gimmic-tagged objects, three
        // lives, a looping BGM01 and an inactive StageID node. No DebugScreen exists when the
        // program is not started in debug mode.
        Assert.Equal(0, GameSystem.instance.GetStageId());
        Assert.Equal(7, BlockList.instance.GetLiveBlokeNum());
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Gimmic").Length);
        Assert.Equal("3", Play.Find<Text>("PlayerNumText").text);
        Assert.Equal("1-1", Play.Find<Text>("WorldNoText").text);
        Assert.Contains("[sound] BGM01 (loop)", Play.Log);
        Assert.NotNull(GameEnemyMgr.Instance);
        Assert.Contains("Canvas/StageID | inactive", Play.Run("show Canvas"));
        Assert.Null(Object.FindObjectOfType<DebugScreen>());
        // The timer holds at 120 for 60 frames before the first tap and runs only after it.
        Play.Frames(60);
        Assert.Equal(120f, StageTimer.instance.GetRemainTime());
        Play.StartGame();
        Play.Frames(60);
        Assert.True(StageTimer.instance.GetRemainTime() < 120f);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Story_before_1_1_shows_characters_talk_log_and_mirror_then_the_stage_goes_on()
    {
        Play.Start();
        Play.Run("frames 10", "click Arcade", "frames 30", "click Start");
        Play.Until(() => AdvManager.check(), what: "story loaded");
        Play.Until(() => GameObject.Find("Chara0") != null, what: "character shown");
        // The null-conditional keeps the wait going while TalkMsg is not there yet.
        Play.Until(() => Play.Find<Text>("TalkMsg")?.text == "The magic mirror is calling me...", what: "first message");
        Assert.NotNull(GameObject.Find("MirrorMain"));
        // One tap adds exactly one entry to the talk log.
        Play.Run("key Mouse0", "frames 10");
        Assert.Single(Object.FindObjectsOfType<AdvLogMessage>());
        Play.SkipStory();
        Play.Until(() => GameObject.Find("GameUpdate") != null, what: "stage after the story");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Story_faces_come_back_after_a_fade_in_or_a_faceless_user_and_lines_show_their_decoration()
    {
        Play.Start();
        // Loads ADV on its own, additively, and takes the first character slot from charaBuffer.
        SceneManager.LoadScene("ADV", LoadSceneMode.Additive);
        Play.Frames(1);
        var chara = GameObject.Find("AdvManager").GetComponent<AdvCharactorManager>().Get<AdvCharactor[]>("charaBuffer")[0];
        var face = new[] { new Sprite(), new Sprite(), new Sprite() };
        var faceless = new AdvClass.AdvCharactorInfo { bodySprite = face };
        var faced = new AdvClass.AdvCharactorInfo { bodySprite = face, eyeSprites = face, mouthSprites = face };
        bool Shown(string part) => chara.transform.Find("Body/" + part).gameObject.activeSelf;
        // Setting a faceless character and then a faced one must bring the eye and mouth parts
        // back. They must still be shown after a 0.5 fade run for 40 frames.
        chara.setCharactor(faceless);
        chara.setCharactor(faced);
        Assert.True(Shown("Eye") && Shown("Mouth"));
        chara.setFade(Vector2.zero, 0.5f, true, false);
        Play.Frames(40);
        Assert.True(Shown("Eye") && Shown("Mouth"));
        AdvManager.setTalkTime(0.05f);
        chara.setMouthAnimation(true);
        var talk = Play.Find<AdvTalk>("AdvTalk");
        // arg_5 holds "1,mirror,#ff0000". Two frames at a talk time of 0.05 are enough for the
        // whole line to appear, with mirror wrapped in a color tag of that colour.
        talk.setTalk(new AdvClass.AdvCommand { arg_5 = "1,mirror,#ff0000" }, new AdvClass.AdvMessage { msg = "The magic mirror is calling me..." });
        Play.Frames(2);
        Assert.Equal("The magic <color=#ff0000>mirror</color> is calling me...", talk.Get<Text>("talkMsg").text);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
