/*
 * Exercises play on stage 1-1, plus the boss stage for multi-hit, through the Play driver. The
 * helpers issue hit and trigger commands at the moment contact would occur: FlipShot at the
 * flipper, Fly at walls and blocks along the ball's path, Catch when a dropped item reaches the
 * player, and Beam for a built laser touching the character. Each helper returns the host output,
 * which echoes the commands and logs sounds, so tests can check it. The tests then assert on
 * scores, HUD texts, sprite names, layers and frame counts. Most end by checking that the engine
 * raised no exceptions.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Playing stage 1-1: player and flipper, ball, blocks, items, combo and score HUD, stage timer,
// and the rules they rest on.
public class PlayTests
{
    static Text Shown(string name) => Play.Find<Text>(name);
    static Ball MainBall => Play.Find<Ball>("Ball");
    static int Score => GameSystem.instance.GetScore(0);

    /// <summary>
    /// A fresh stage 1-1 with the given character id and the ball already launched.
    /// </summary>
    static void Playing(int chara = 0)
    {
        Play.ToStage(0, chara);
        Play.StartGame();
    }

    /// <summary>The ball falls onto the flipper, a tap opens it and the ball meets its left half, then flies up.</summary>
    static void FlipShot()
    {
        // The same -3.2 height is used by Catch for reaching the player. The tap comes before the
        // hit so the flipper is open when contact is reported, and the 10 frames let the ball
        // leave.
        Play.Until(() => MainBall.transform.position.y < -3.2f, what: "ball at the flipper");
        Play.Run("click TouchPanel", "hit Ball FlipperLeft", "frames 10");
    }

    /// <summary>Frames run while the ball flies; where it would enter a wall or block the two meet, as the physics engine reports.</summary>
    static string Fly(Func<bool> done, int limit = 600)
    {
        // Collects the output of every hit issued during the flight.
        var met = "";
        Play.Until(() =>
        {
            var p = MainBall.transform.position;
            // Picks a wall or block collider that contains the ball's position one sixtieth of its
            // velocity ahead but not its current position, meaning the ball is about to enter it;
            // only the first such collider is hit in a frame. Example: a block with its bottom
            // edge at y 2.95 counts from y 2.91 because of the margin in In. A ball at 2.9 rising
            // at 3.5 is outside it now and at about 2.958 next step, so it is hit.
            var box = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => (c.gameObject.layer == Layers.Wall || c.gameObject.layer == Layers.Block)
                && In(c.bounds, p + (Vector3)MainBall.Velocity / 60f) && !In(c.bounds, p));
            // The hit is issued before done is checked, so a contact and the end condition can
            // fall on the same frame.
            if (box != null) met += Play.Run($"hit Ball {box.name}");
            return done();
        }, limit, "the ball's flight");
        return met;
    }

    /// <summary>
    /// Point-in-box test with 0.04 added to each half-extent, so a point just outside the collider
    /// already counts; z is ignored. Example: a box centred at x 0 with half-width 0.5 contains x
    /// 0.53 but not 0.55.
    /// </summary>
    static bool In(Bounds b, Vector3 p) => Mathf.Abs(p.x - b.center.x) < b.extents.x + 0.04f && Mathf.Abs(p.y - b.center.y) < b.extents.y + 0.04f;

    /// <summary>The witch drops the item (as debug key C does); it falls to the player, who catches it.</summary>
    static string Catch(ItemType.Type type)
    {
        string name = $"Item_{type}(Clone)";
        Majo.instance.Begin((int)type);
        // The item may not exist yet. A null from Find makes the lifted comparison false, so the
        // wait goes on instead of throwing.
        Play.Until(() => GameHost.Find(name)?.transform.position.y < -3.2f, what: name + " at the player");
        // The catch is reported as a trigger between the item and Player, and its output is
        // returned so callers can check the pickup sound.
        return Play.Run($"trigger {name} Player");
    }

    /// <summary>An enemy's beam of that type (a laser child on the LaserGun layer) touching the character.</summary>
    static string Beam(Beam.BeamType type)
    {
        // Builds a detached object carrying a Beam component with its type set, and a child laser
        // with a trigger box collider on the LaserGun layer. It then reports that laser touching
        // Character.
        var beam = Build.Obj(type + "Beam", (Transform)null, typeof(Beam));
        beam.GetComponent<Beam>().Set("type", type);
        var laser = Build.Obj(type + "Laser", beam, typeof(BoxCollider2D));
        laser.layer = Layers.LaserGun;
        laser.GetComponent<BoxCollider2D>().isTrigger = true;
        return Play.Run($"trigger Character {type}Laser");
    }

    /// <summary>
    /// Counts frames until done first holds. n rises only on failed checks, each followed by one
    /// frame, so a condition already true gives 0. The limit fails the test rather than returning a
    /// count.
    /// </summary>
    static int FramesUntil(Func<bool> done, int limit = 600)
    {
        int n = 0;
        Play.Until(() => { if (done()) return true; n++; return false; }, limit);
        return n;
    }

    [Fact]
    public void A_tap_opens_the_flipper_and_starts_the_ball_and_a_drag_moves_and_turns_the_character()
    {
        Play.ToStage(0);
        var player = GameObject.Find("Player").transform;
        var left = Play.Find<SpriteRenderer>("LeftImage");
        Assert.False(GamePlayer.getIsGameStart());
        Play.StartGame();
        // The first tap logs Effect2 and sets the flipper moving. One frame later the left flipper
        // has left its resting sprite, and the ball falls straight down at 3.5.
        Assert.Contains("[sound] Effect2", Play.Log);
        Assert.True(GamePlayer.getFlipperMoveState());
        Play.Frames(1);
        Assert.NotEqual("flipper_l_Normal_0", left.sprite.name);
        Assert.Equal(new Vector2(0f, -3.5f), MainBall.Velocity);
        // Ten frames later the flipper has closed again.
        Play.Frames(10);
        Assert.False(GamePlayer.getFlipperMoveState());
        Assert.Equal("flipper_l_Normal_0", left.sprite.name);
        var chara = Play.Find<SpriteRenderer>("Character");
        Assert.StartsWith("player_00_0_1_", chara.sprite.name);
        // A rightward drag moves the player into 0.3 to 1.5 and shows the _3_ sprite, which goes
        // back to _0_ 12 frames later. An oversized left drag stops at the -1.5 edge.
        Play.Run("drag 60 0 40");
        Assert.InRange(player.localPosition.x, 0.3f, 1.5f);
        Assert.StartsWith("player_00_0_3_", chara.sprite.name);
        Play.Frames(12);
        Assert.StartsWith("player_00_0_0_", chara.sprite.name);
        Play.Run("drag -1000 0");
        Assert.Equal(-1.5f, player.localPosition.x);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void The_ball_is_shot_up_by_the_flipper_bounces_off_walls_and_blocks_shows_its_landing_mark_and_at_the_bottom_is_lost()
    {
        Playing();
        var ball = MainBall;
        // The ball is aimed at WallLeft from the upper left on a path that shows no landing mark.
        // The saved position and velocity are then put back so the flip shot starts from the
        // ordinary launch.
        var (at, v) = (ball.transform.position, ball.Velocity);
        (ball.transform.position, ball.Velocity) = (new Vector3(-2.4f, 2.3f, 0), new Vector2(3.5f, -2.4f));
        Play.Run("hit Ball WallLeft");
        Assert.Null(GameObject.Find("BallLanding"));   // it would land on Block7's top
        (ball.transform.position, ball.Velocity) = (at, v);
        FlipShot();
        // A flip shot leaves at speed 6.3 upward, with afterimage sprites present.
        Assert.Equal(6.3f, ball.Velocity.magnitude, 2);
        Assert.True(ball.Velocity.y > 0);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("AfterImage"));
        // Flies until the ball is falling below y 0. Because the output echoes commands, the
        // second check needs a hit that logged Effect31 to be followed directly by another block
        // hit.
        var met = Fly(() => ball.Velocity.y < 0 && ball.transform.position.y < 0f);
        Assert.Contains("hit Ball WallLeft", met);
        Assert.Contains("[sound] Effect31\nhit Ball Block", met);
        // After the bounces, each velocity component lies between 1.75 and 3.5 in size.
        Assert.All(new[] { ball.Velocity.x, ball.Velocity.y }, v => Assert.InRange(Mathf.Abs(v), 1.75f, 3.5f));
        Fly(() => ball.transform.position.y < -3.35f);
        // Near the bottom, the landing image sits within 0.1 of the ball in x. Flying on, the ball
        // meets BottomKill and the state becomes DEAD.
        Assert.InRange(GameObject.Find("LandingImage").transform.position.x - ball.transform.position.x, -0.1f, 0.1f);
        Assert.Contains("hit Ball BottomKill", Fly(() => GameSystem.instance.GetGameStatus() == GameSystem.GameState.DEAD));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Blocks_lose_HP_score_with_the_combo_split_and_the_last_one_clears_the_stage()
    {
        Playing();
        // Stage 1-1 starts with seven live blocks. Block7 takes a hit with Effect4 but neither
        // breaks nor scores, while Block0 breaks at once with Effect31 and its broken effect.
        // Across these three hits the score goes 0, 10, 40.
        Assert.Equal(7, BlockList.instance.GetLiveBlokeNum());
        Assert.Contains("[sound] Effect4", Play.Run("hit Ball Block7"));
        Assert.NotNull(GameObject.Find("Block7"));
        Assert.Equal(0, Score);
        Assert.Contains("[sound] Effect31", Play.Run("hit Ball Block0"));
        Assert.Null(GameObject.Find("Block0"));
        Assert.NotNull(GameObject.Find("BrokenEfc0"));
        Assert.Equal(10, Score);
        Assert.Contains("[sound] Effect4", Play.Run("hit Ball Block4"));
        Assert.Equal(1, Play.Find<Block>("Block4").HP);
        Assert.Equal(40, Score);
        Play.Run("hit Ball Block4", "hit Ball Block6", "frames 3");
        Assert.Equal(new[] { "Block0", "Block4" }, Object.FindObjectsOfType<Block>().Where(b => b.type == BlockEnum.BlockType.NORMAL && b.transform.position.x == 0f).Select(b => b.name).OrderBy(n => n));
        // One break so far leaves six live blocks.
        Assert.Equal(6, BlockList.instance.GetLiveBlokeNum());
        foreach (var b in new[] { "Block1", "Block2", "Block3", "Block5", "Block5" }) Play.Run($"hit Ball {b}");
        // Effect21 logs on the hit that leaves one live block. The count then reaches 0 while
        // Block7 still stands, and the result is logged within 120 frames.
        Assert.Contains("[sound] Effect21", Play.Run("hit Ball Block0"));
        Assert.Equal(1, BlockList.instance.GetLiveBlokeNum());
        Play.Run("hit Ball Block4", "frames 3");
        Assert.Equal(0, BlockList.instance.GetLiveBlokeNum());
        Assert.NotNull(GameObject.Find("Block7"));
        Play.Until(() => Play.Log.Contains("[result]"), 120, "the result");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void A_caught_extend_scores_and_adds_a_life_on_the_HUD()
    {
        Playing();
        // An extend catch gives 100 points and raises lives from the 3 shown at start to 4, both
        // in the game state and on the HUD.
        Assert.Contains("[sound] ItemGetChr0", Catch(ItemType.Type.EXTENED));
        Assert.Null(GameObject.Find("Item_EXTENED(Clone)"));
        Assert.Equal(100, Score);
        Assert.Equal(4, GameSystem.instance.GetPlayerNum(0));
        Assert.Equal("4", Shown("PlayerNumText").text);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void The_combo_shows_from_3_breaks_with_its_score_and_hides_after_its_time_the_score_follows()
    {
        Playing();
        var shown = Play.Find<Transform>("ComboUI").Find("Combo").gameObject;
        // Two breaks keep the combo display hidden. The third shows it with the combo_hit_3 image,
        // score digit images 0 and 3, and a ScoreText of 30.
        Play.Run("hit Ball Block0", "hit Ball Block1", "frames 2");
        Assert.False(shown.activeSelf);
        Play.Run("hit Ball Block2", "frames 2");
        Assert.True(shown.activeSelf);
        Assert.Equal("combo_hit_3", Play.Find<Image>("Hit0").sprite.name);
        Assert.Null(GameObject.Find("Hit1"));
        Assert.Equal(new[] { "combo_score_0", "combo_score_3" }, new[] { "ComboScore0", "ComboScore1" }.Select(n => Play.Find<Image>(n).sprite.name));
        Assert.Equal("30", Shown("ScoreText").text);
        // The display is still on after 110 frames and off by 130.
        Play.Frames(110);
        Assert.True(shown.activeSelf);
        Play.Frames(20);
        Assert.False(shown.activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void The_time_display_counts_down_from_the_first_tap_holds_while_paused_and_at_0_the_stage_is_lost()
    {
        Play.ToStage(0);
        // Before the first tap the display reads 120. 61 frames of play bring it to 119, and it
        // holds through 120 paused frames.
        Assert.Equal("120", Shown("TimeText").text);
        Play.StartGame();
        Play.Frames(61);
        Assert.Equal("119", Shown("TimeText").text);
        Play.Run("key Escape", "frames 120");
        Assert.Equal("119", Shown("TimeText").text);
        // 181 frames cover the countdown plus one. The state must still be NORMAL at 1 s left and
        // turns DEAD one frame after 0.
        Play.Run("click Continue", "frames 181");
        Play.Until(() => Shown("TimeText").text == "1", 7200, "1 s left");
        Assert.Equal(GameSystem.GameState.NORMAL, GameSystem.instance.GetGameStatus());
        Play.Until(() => Shown("TimeText").text == "0", 61, "0 s left");
        Play.Frames(1);
        Assert.Equal(GameSystem.GameState.DEAD, GameSystem.instance.GetGameStatus());
        Assert.NotNull(GameObject.Find("GameDead"));
        // Losing a life restarts the stage: the log reports lives 2, the story plays again, and
        // after a new tap the timer counts from 120 afresh.
        Play.Until(() => Play.Log.Contains("[dead] restart, lives 2"), what: "a life used");
        Play.Until(() => UnityEngine.SceneManagement.SceneManager.Loaded.Contains("ADV"), what: "the stage's story again");
        Play.SkipStory();
        Play.Until(() => GameObject.Find("GameUpdate") != null, what: "stage restarted");
        Play.StartGame();
        Play.Frames(61);
        Assert.Equal("119", Shown("TimeText").text);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Combo_multiplies_from_the_fourth_break_is_cleared_by_the_flipper_and_stops_at_99()
    {
        Playing();
        // The combo object is taken once and read again after each step.
        var combo = GameSystem.instance.GetCombo(0);
        Play.Run("hit Ball Block0", "hit Ball Block1", "hit Ball Block2");
        Assert.Equal(30, Score);
        // The fourth break makes combo 4 and adds 40, for 70 in all.
        Play.Run("hit Ball Block3");
        Assert.Equal((4, 70), (combo.Get(), Score));
        // The flip shot resets the combo to 0, so the two hits on Block4 add 30 each. Adding 200
        // then caps both the combo and its maximum at 99.
        FlipShot();
        Assert.Equal(0, combo.Get());
        Play.Run("hit Ball Block4", "hit Ball Block4");
        Assert.Equal(70 + 30 + 30, Score);
        combo.Add(200);
        Assert.Equal((99, 99), (combo.Get(), combo.maxCombo));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>
    /// Hits the blocks in order and counts how many hits leave the ball still rising. The first hit
    /// that turns the ball down is still issued but not counted, and later names are never hit.
    /// Example: with three passes allowed on Block0 to Block3, Block3 stops the ball and the result
    /// is 3.
    /// </summary>
    static int Passes(params string[] blocks) => blocks.TakeWhile(b => { Play.Run($"hit Ball {b}"); return MainBall.Velocity.y > 0; }).Count();

    [Fact]
    public void A_hyper_shot_passes_as_many_blocks_as_the_power_allows_a_plain_one_none_a_special_hyper_one_all()
    {
        // Catching HYPER before the first tap gives the hyper flipper. Character 0's shot passes
        // three blocks, and Block3, the block that stops it, is still broken.
        Play.ToStage(0, 0);
        Catch(ItemType.Type.HYPER);
        Assert.Equal(Flipper.FlipperState.Hyper, GamePlayer.getFlipperState());
        Play.StartGame();
        FlipShot();
        Assert.Equal(3, Passes("Block0", "Block1", "Block2", "Block3"));
        Assert.Null(GameObject.Find("Block3"));

        // Character 1's plain shot passes none. Its hyper shot passes four, leaving Block7
        // standing after the stopping hit, while a special hyper shot passes all three given and
        // breaks Block7.
        Playing(1);
        FlipShot();
        Assert.Equal(0, Passes("Block0"));
        GamePlayer.setFlipperState(Flipper.FlipperState.Hyper, 30f);
        Play.Frames(10);
        FlipShot();
        Assert.Equal(4, Passes("Block1", "Block2", "Block3", "Block6", "Block7"));
        Assert.NotNull(GameObject.Find("Block7"));
        GamePlayer.setFlipperState(Flipper.FlipperState.Special_Hyper, 30f);
        Play.Frames(10);
        FlipShot();
        Assert.Equal(3, Passes("Block7", "Block8", "Block4"));
        Assert.Null(GameObject.Find("Block7"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void A_broken_block_drops_an_item_of_a_random_kind_at_the_stage_rate_while_five_blocks_remain()
    {
        Playing();
        // The stage's item rate is 30. At 100, Block0's break drops exactly one item, of a kind
        // between WIDE and EX_MULTI_BALL, named after its kind and placed at the block's x.
        Assert.Equal(30, ItemMgr.instance.blockItemPer);
        ItemMgr.instance.blockItemPer = 100;
        var at = GameObject.Find("Block0").transform.position;
        Play.Run("hit Ball Block0");
        var item = Assert.Single(Object.FindObjectsOfType<Item>());
        Assert.InRange((int)item.GetType(), (int)ItemType.Type.WIDE, (int)ItemType.Type.EX_MULTI_BALL);
        Assert.Equal($"Item_{item.GetType()}(Clone)", item.name);
        Assert.Equal(at.x, item.transform.position.x);
        // At -1, Block1 drops nothing. Back at 100, breaking Block2 and Block3 still leaves a
        // single item.
        ItemMgr.instance.blockItemPer = -1;
        Play.Run("hit Ball Block1");
        ItemMgr.instance.blockItemPer = 100;
        Play.Run("hit Ball Block2", "hit Ball Block3");
        Assert.Single(Object.FindObjectsOfType<Item>());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Flipper_modes_from_items_and_beams_revert_after_their_time_while_the_item_bar_drains()
    {
        Play.ToStage(0);
        // WIDE gives the Wide flipper and Icon1. After 480 frames the meter is about half full,
        // and the mode ends 420 to 540 frames later, hiding the meter and the icon.
        Catch(ItemType.Type.WIDE);
        var meter = Play.Find<Image>("Meter");
        Assert.Equal(Flipper.FlipperState.Wide, GamePlayer.getFlipperState());
        Assert.NotNull(GameObject.Find("Icon1"));
        Play.Frames(8 * 60);
        Assert.InRange(meter.fillAmount, 0.45f, 0.55f);
        Assert.InRange(FramesUntil(() => GamePlayer.getFlipperState() == Flipper.FlipperState.None), 7 * 60, 9 * 60);
        Assert.False(meter.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Icon1"));

        // A Minimam beam shrinks the flipper to Small. While small, the tap that starts the game
        // plays no Effect2; the mode reverts within 140 to 155 frames, after which a tap flips
        // again.
        Beam(global::Beam.BeamType.Minimam);
        Assert.Equal(Flipper.FlipperState.Small, GamePlayer.getFlipperState());
        Assert.DoesNotContain("Effect2", Play.Run("click TouchPanel"));
        Assert.True(GamePlayer.getIsGameStart());
        Assert.InRange(FramesUntil(() => GamePlayer.getFlipperState() == Flipper.FlipperState.None), 140, 155);
        Assert.Contains("[sound] Effect2", Play.Run("click TouchPanel", "frames 10"));

        // EX_SHOT makes a tap fire two bullets with ShotChr0 instead of flipping. A Minimam beam
        // then removes FlipperCannon, and setting Special_Shot again leaves no FlipperSingle.
        Catch(ItemType.Type.EX_SHOT);
        Assert.Equal(Flipper.FlipperState.Special_Shot, GamePlayer.getFlipperState());
        Assert.NotNull(GameObject.Find("Icon7"));
        var shot = Play.Run("click TouchPanel");
        Assert.Contains("[sound] ShotChr0", shot);
        Assert.DoesNotContain("Effect2", shot);
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
        Beam(global::Beam.BeamType.Minimam);
        Assert.Null(GameObject.Find("FlipperCannon"));
        GamePlayer.setFlipperState(Flipper.FlipperState.Special_Shot, 30f);
        Assert.Null(GameObject.Find("FlipperSingle"));
        // BeginMinimam drives the change effect's animator into its Small state.
        Play.Find<FlipperChgEfc>("FlipperChgEfc").BeginMinimam();
        Assert.Equal("Small", Play.Find<Animator>("FlipperChgEfc").CurrentState);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void The_character_slows_to_half_moves_freezes_the_flipper_is_stunned_shorter_when_swiped_and_dies()
    {
        Playing();
        var player = GameObject.Find("Player").transform;
        var chara = Play.Find<SpriteRenderer>("Character");
        // Returns the player's x change caused by one drag command.
        float Moved(string drag) { float x = player.localPosition.x; Play.Run(drag); return player.localPosition.x - x; }
        float full = Moved("drag 40 0");
        // A Slow beam halves the drag distance and uses the _1_ sprite set until it ends within
        // 320 frames.
        Beam(global::Beam.BeamType.Slow);
        Assert.Equal(full / 2, Moved("drag 40 0"), 3);
        Assert.StartsWith("player_00_1_", chara.sprite.name);
        Play.Until(() => chara.sprite.name.StartsWith("player_00_0_"), 5 * 60 + 20, "slow over");

        Play.Frames(20);
        // Freez stops drag movement and holds the left flipper on its resting sprite. Within 5
        // frames of the Freez object going, the flipper moves again.
        Beam(global::Beam.BeamType.Freez);
        Assert.NotNull(GameObject.Find("Freez"));
        Assert.Equal(0f, Moved("drag 40 0"));
        Play.Frames(5);
        Assert.Equal("flipper_l_Normal_0", Play.Find<SpriteRenderer>("LeftImage").sprite.name);
        Play.Until(() => GameObject.Find("Freez") == null, 60, "freeze over");
        Play.Until(() => Play.Find<SpriteRenderer>("LeftImage").sprite.name != "flipper_l_Normal_0", 5, "flipper moving");

        // Stun logs StunChr0 and shows the _5_ sprite. Left alone it lasts 55 to 65 frames, the 5
        // already run included.
        GamePlayer.setPlayerState(PlayerCharacter.PlayerState.Stun);
        Assert.Contains("[sound] StunChr0", Play.Run("frames 5"));
        Assert.StartsWith("player_00_0_5_", chara.sprite.name);
        int still = 5 + FramesUntil(() => !chara.sprite.name.StartsWith("player_00_0_5_"));
        Play.Frames(10);
        // A hard drag while stunned moves nothing but ends the stun sooner, at 28 to 40 frames in
        // all.
        GamePlayer.setPlayerState(PlayerCharacter.PlayerState.Stun);
        Assert.Equal(0f, Moved("drag 6000 0 30"));
        int swiped = 31 + FramesUntil(() => !chara.sprite.name.StartsWith("player_00_0_5_"));
        Assert.InRange(still, 55, 65);
        Assert.InRange(swiped, 28, 40);

        // Losing the ball at BottomKill switches the character to the _4_ sprite.
        Play.Until(() => MainBall.transform.position.y < -4.4f, what: "ball at the bottom");
        Play.Run("hit Ball BottomKill", "frames 5");
        Assert.StartsWith("player_00_0_4_", chara.sprite.name);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Multi_ball_and_speed_down_items_and_the_bottom_line_removes_a_sub_ball_and_ignores_others()
    {
        Playing();
        // With the ball moving diagonally at 3.5, MULTI_BALL adds four sub balls at the same
        // speed.
        MainBall.Velocity = Vector2.one.normalized * 3.5f;
        Catch(ItemType.Type.MULTI_BALL);
        var subs = Object.FindObjectsOfType<Ball>().Where(b => b.name.StartsWith("BallSub")).ToArray();
        Assert.Equal(4, subs.Length);
        Assert.All(subs, b => Assert.Equal(3.5f, b.Velocity.magnitude, 3));
        Assert.Equal(1f, Play.Find<Ball>("BallSub0").Velocity.normalized.y, 3);   // (-1, 1) turned from up to the ball's way (1, 1)
        Catch(ItemType.Type.BALL_SPD_DOWN);
        // BALL_SPD_DOWN brings every ball, main and sub, to speed 2.
        Assert.All(subs.Append(MainBall), b => Assert.Equal(2f, b.Velocity.magnitude, 3));
        // BottomKill removes the sub ball, and an item meeting it does not end play.
        Play.Run("hit BallSub0 BottomKill", "hit Item_WIDE(Clone) BottomKill");
        Assert.Null(GameObject.Find("BallSub0"));
        Assert.Equal(GameSystem.GameState.NORMAL, GameSystem.instance.GetGameStatus());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void A_hyper_ball_in_a_boss_hits_it_every_half_second_up_to_its_count_then_bounces_out()
    {
        Play.ToStage(2);
        Play.StartGame();
        GamePlayer.setFlipperState(Flipper.FlipperState.Hyper, 30f);
        FlipShot();
        var boss = GameEnemyMgr.Instance.GetBoss().GetComponent<BossStageEnemyBase>();
        // A hyper shot into the boss moves the ball to the BallMultiHit layer at speed 0.3.
        Play.Run($"hit Ball {boss.name}");
        Assert.Equal(Layers.BallMultiHit, MainBall.gameObject.layer);
        Assert.Equal(0.3f, MainBall.Velocity.magnitude, 3);
        int hits = 0, frames = 0, combo = GameSystem.instance.GetCombo(0).Get();
        // Reports the sub collider staying in the boss once per frame and counts the frames where
        // the boss's Hp fell. It stops when multi-hit ends or 600 frames pass, and Hp is re-read
        // after each frame.
        for (float hp = boss.Hp; MainBall.isMultiHitStart() && frames < 600; frames++, hp = boss.Hp)
        {
            Play.Run($"trigger BallSubMultiHit {boss.name} stay");
            if (boss.Hp < hp) hits++;
        }
        // Seven hits each add one to the combo within 180 to 210 frames. The ball then returns to
        // the Ball layer and bounces off the boss at speed 3.
        Assert.Equal(7, hits);
        Assert.Equal(combo + 7, GameSystem.instance.GetCombo(0).Get());
        Assert.InRange(frames, 6 * 30, 7 * 30);
        Assert.Equal(Layers.Ball, MainBall.gameObject.layer);
        Play.Run("frames 10", $"hit Ball {boss.name}");
        Assert.Equal(3f, MainBall.Velocity.magnitude, 2);
        // Pointing the ball down lets FlipShot's wait for the flipper height end.
        MainBall.Velocity = Vector2.down;
        FlipShot();
        MainBall.Velocity = -MainBall.Velocity;   // falling again: a plain ball, which bounces off the boss
        Play.Run("frames 2", $"hit Ball {boss.name}");
        Assert.Equal(Layers.Ball, MainBall.gameObject.layer);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
