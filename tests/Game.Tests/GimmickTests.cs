/*
 * Checks the first stage's gimmicks through the game host: bumper, accel panel, stopwatch,
 * treasure box and its action script, switch and switch blocks, moving wall and background wall.
 * Timing is measured in frames at 60 per second, and FramesUntil counts the frames until a
 * condition holds. Some tests build extra gimmicks from GimmicMgr prefabs, or write private fields
 * by name, to reach cases the stage does not set up. ToStage enters the stage and starts play,
 * while tests that time things from stage entry call Play.ToStage alone. The pause tests show that
 * gimmick timers, switch blocks and hit guards stand still while the game state is PAUSE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Stage 1-1's gimmicks, the moving wall, the background wall, and the rules they rest on.
public class GimmickTests
{
    /// <summary>
    /// Looks an object up by the host's path-style name, such as "Bumper(Clone)/PopEffect"; On is
    /// false whenever the lookup gives null.
    /// </summary>
    static GameObject Go(string name) => GameHost.Find(name);
    static bool On(string name) => Go(name) != null;
    static int Score => GameSystem.instance.GetScore(0);

    /// <summary>Frames run until the condition holds.</summary>
    static int FramesUntil(Func<bool> done, int limit = 1200)
    {
        int n = 0;
        Play.Until(() => { if (done()) return true; n++; return false; }, limit);
        return n;
    }

    /// <summary>
    /// The first stage with play started, for tests that need the ball in play.
    /// </summary>
    static void ToStage()
    {
        Play.ToStage(0);
        Play.StartGame();
    }

    [Fact]
    public void Bumper_pops_in_scores_and_shakes_on_a_ball_hit_and_ends_with_its_pop_effect()
    {
        ToStage();
        var bumper = Go("Bumper(Clone)");
        var anim = bumper.GetComponent<Animator>();
        // The bumper enters with its pop effect, which ends within 120 frames.
        Assert.True(On("Bumper(Clone)/PopEffect"));
        Play.Until(() => !On("Bumper(Clone)/PopEffect"), 120, "pop effect over");
        int score = Score;
        // A ball hit logs Effect50, adds score and sets the animator to Shake.
        Assert.Contains("[sound] Effect50", Play.Run("hit Ball Bumper(Clone)"));
        Assert.True(Score > score);
        Assert.Equal("Shake", anim.CurrentState);

        // Clears the stage by hitting every non-ETERNAL block, for up to ten rounds while live
        // blocks remain. The clear puts the bumper in End, shows the pop effect again, and then
        // removes the bumper.
        for (int k = 0; k < 10 && BlockList.instance.GetLiveBlokeNum() > 0; k++)
            foreach (var b in Object.FindObjectsOfType<Block>().Where(b => b.type != BlockEnum.BlockType.ETERNAL))
                Play.Run($"hit Ball {b.name}", "frames 5");
        Play.Until(() => anim.CurrentState == "End", 300, "stage clear ends the bumper");
        Assert.True(On("Bumper(Clone)/PopEffect"));
        Play.Until(() => bumper == null, 120, "bumper gone");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Accel_panel_appears_and_disappears_on_its_cycle_and_pushes_bodies_north_while_they_stay()
    {
        ToStage();
        var panel = Go("GMAccelPanel(Clone)");
        var col = panel.GetComponent<BoxCollider2D>();
        var sr = panel.GetComponent<SpriteRenderer>();
        // The panel cycles on and off, so the test waits until both its collider and its sprite
        // are on.
        Play.Until(() => col.enabled && sr.enabled, 600, "panel shown");
        var ball = Go("Ball").GetComponent<Rigidbody2D>();
        var v = ball.velocity;
        // While the ball stays on it, the default panel adds 0.05/60 (about 0.00083) to velocity y
        // per stay and leaves x unchanged.
        Play.Run("trigger Ball GMAccelPanel(Clone) stay");
        Assert.Equal(0.05f / 60f, ball.velocity.y - v.y, 4);
        Assert.Equal(v.x, ball.velocity.x);

        // Clearing the log isolates the panel's leaving sound, Effect49. With the collider off,
        // the host reports that no collider is enabled for the trigger.
        Play.Log = "";
        Play.Until(() => !sr.enabled, 300, "panel gone");
        Assert.Contains("[sound] Effect49", Play.Log);
        Assert.Contains("no enabled collider", Play.Run("trigger Ball GMAccelPanel(Clone) stay"));
        Play.Until(() => sr.enabled, 300, "panel back");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Stopwatch_hit_scores_adds_ten_seconds_over_ten_frames_and_burns_away()
    {
        ToStage();
        Play.Frames(90);
        float before = StageTimer.instance.GetRemainTime();
        int score = Score;
        // A hit logs Effect52, adds score, shows Burn and turns off the collider.
        Assert.Contains("[sound] Effect52", Play.Run("hit Ball StopWatch(Clone)"));
        Assert.True(Score > score);
        Assert.True(On("StopWatch(Clone)/Burn"));
        Assert.False(Go("StopWatch(Clone)").GetComponent<BoxCollider2D>().enabled);
        // Ten seconds arrive over ten frames, 1 s per frame, while the timer keeps counting down.
        // After 4 frames about 4 - 4/60 = 3.93 s has been added; after 14 frames it is 10 - 14/60
        // = 9.77 s.
        Play.Frames(4);
        Assert.InRange(StageTimer.instance.GetRemainTime() - before, 3f, 5f);
        Play.Frames(10);
        Assert.InRange(StageTimer.instance.GetRemainTime() - before, 9f, 10f);
        Play.Until(() => !On("StopWatch(Clone)"), 70, "stopwatch burnt away");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Treasure_box_appears_moves_spawns_an_enemy_when_hit_and_burns_away_after_its_stay()
    {
        ToStage();
        // Effect40 is logged on entry. The Main child turns on once the box opens, and the box
        // then moves left.
        Assert.Contains("[sound] Effect40", Play.Log);
        var box = Go("GMTreasure(Clone)");
        float x0 = box.transform.position.x;
        Play.Until(() => On("GMTreasure(Clone)/Main"), 120, "box opened up");
        Play.Until(() => box.transform.position.x < x0, 200, "box moves");
        // A hit on Main logs Effect41 and spawns exactly one enemy with id 1.
        Assert.Contains("[sound] Effect41", Play.Run("hit Ball GMTreasure(Clone)/Main"));
        Assert.Single(Object.FindObjectsOfType<Enemy>(), e => e.MyId == 1);
        Play.Log = "";
        // When the stay ends, Effect41 is logged again, Main goes and Burn shows; the box is
        // destroyed within 70 frames.
        Play.Until(() => On("GMTreasure(Clone)/Burn"), 660, "stay over");
        Assert.Contains("[sound] Effect41", Play.Log);
        Assert.False(On("GMTreasure(Clone)/Main"));
        Play.Until(() => box == null, 70, "box burnt away");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Switch_toggles_its_blocks_moving_wall_travels_and_background_wall_removes_strays()
    {
        ToStage();
        // The stage holds two switch blocks. One switch hit hides both sprites and colliders, and
        // a second hit brings them back.
        var blocks = Object.FindObjectsOfType<BlockSwitch>().Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal(2, blocks.Length);
        Assert.All(blocks, b => Assert.True(b.enabled));
        Play.Run("hit Ball GMSwitch(Clone)", "frames 5");
        Assert.All(blocks, b => Assert.False(b.enabled || b.GetComponent<BoxCollider2D>().enabled));
        Play.Run("hit Ball GMSwitch(Clone)", "frames 5");
        Assert.All(blocks, b => Assert.True(b.enabled && b.GetComponent<BoxCollider2D>().enabled));

        var wall = Play.Find<MovingWall>("MovingWall");
        // The moving wall reaches endPos, then startPos, within 400 frames each.
        Play.Until(() => wall.transform.position == wall.endPos, 400, "wall at its end point");
        Play.Until(() => wall.transform.position == wall.startPos, 400, "wall back at its start point");

        // an item as a broken block drops it (Block.cs:558), fallen past the bottom line
        var item = Object.Instantiate(ItemMgr.instance.GetPrefab(1), new Vector3(0, -5f, 0), Quaternion.identity);
        // The background wall destroys the item; a ball touching it logs Effect4 but stays.
        Play.Run($"hit {item.name} BGWall");
        Assert.True(item == null);
        Assert.Contains("[sound] Effect4", Play.Run("hit Ball BGWall"));
        Assert.True(On("Ball"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Action_script_waits_moves_relative_then_absolute_loops_and_its_end_ends_the_gimmick()
    {
        Play.ToStage(0);
        var box = Go("GMTreasure(Clone)");
        Vector3 p0 = box.transform.position;
        Play.Until(() => On("GMTreasure(Clone)/Main"), 120, "box opened up");
        var x = new List<float>();
        // With no StartGame the box still runs its script, and its x is sampled every frame for
        // 430 frames.
        for (int i = 0; i < 430; i++) { x.Add(box.transform.position.x); Play.Frames(1); }
        // dx is the relative move of -32 px converted to world units. Samples 100, 220 and 340
        // fall in waits; samples 150, 270 and 390 fall in moves.
        float dx = -32 * SpritePosition.pixelPerWorld * SpritePosition.scale;
        Assert.Equal(p0.x, x[100], 3);                      // wait 2 s
        Assert.InRange(x[150], p0.x + dx + 0.1f, p0.x - 0.1f); // relative move, 1 s
        Assert.Equal(p0.x + dx, x[220], 3);                 // wait
        Assert.InRange(x[270], p0.x + dx + 0.1f, p0.x - 0.1f); // absolute move to (56,-80) px = its start
        Assert.Equal(p0.x, x[340], 3);
        Assert.InRange(x[390], p0.x + dx + 0.1f, p0.x - 0.1f); // loop: relative move again
        // Every move is horizontal, so y never changes.
        Assert.Equal(p0.y, box.transform.position.y, 3);

        // END after LOOP_END is never reached in the shipped script: a box holding [WAIT 2, END] in its inspector
        var rows = GMActTable.Get(1);
        Assert.Equal(GMScrCmd.Type.END, rows.Last().cmd);
        var ended = Object.Instantiate(GimmicMgr.instance.GetPrefab(5), Vector3.zero, Quaternion.identity);
        // Writes the private dataList by name to give the new box a script made of row 1 of act
        // table 1 followed by its END row; Setup and Begin then start it.
        ended.GetComponent<GMActScr>().Set("dataList", new List<GMActData> { rows[1], rows.Last() });
        var gm = ended.GetComponent<GMTreasure>();
        gm.Setup(0, 0, 0, 0);
        gm.Begin();
        // 60 + 120 = 180 frames until Burn, with 5 frames of slack either way.
        int frames = FramesUntil(() => ended.transform.Find("Burn").gameObject.activeSelf, 300);
        Assert.InRange(frames, 175, 185);                   // appear 1 s + wait 2 s, then Term (stay is endless)
        Play.Until(() => ended == null, 70, "ended box gone");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Accel_panel_stays_3_s_fades_1_s_waits_3_s_and_pushes_along_its_direction()
    {
        Play.ToStage(0);
        var panel = Go("GMAccelPanel(Clone)").GetComponent<GMAccelPanel>();
        var col = panel.GetComponent<BoxCollider2D>();
        var sr = panel.GetComponent<SpriteRenderer>();
        Play.Until(() => col.enabled, 600);
        // Once the collider is on, it stays 180 frames; the sprite lasts 60 more; then 180 frames
        // pass before the collider returns, each ±1 frame.
        Assert.InRange(FramesUntil(() => !col.enabled), 179, 181);
        Assert.True(sr.enabled);
        Assert.InRange(FramesUntil(() => !sr.enabled), 59, 61);
        Assert.InRange(FramesUntil(() => col.enabled), 179, 181);

        // Restarting with DIR_E and arguments 0, 3, 3 shows the panel within 10 frames. Turned to
        // z = 270 (-90), it adds 0.05/60 to the ball's x velocity.
        panel.Begin(Dir4Type.Type.DIR_E, 0, 3, 3);
        Play.Until(() => col.enabled, 10);
        Play.StartGame();
        var ball = Go("Ball").GetComponent<Rigidbody2D>();
        var v = ball.velocity;
        Play.Run("trigger Ball GMAccelPanel(Clone) stay");
        Assert.Equal(0.05f / 60f, ball.velocity.x - v.x, 4);
        Assert.Equal(-90f, panel.transform.eulerAngles.z - 360f, 1);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Treasure_stay_counts_from_its_opening_0_means_endless_and_type_8_boxes_are_kept_at_val_percent()
    {
        Play.ToStage(0);
        var box = Go("GMTreasure(Clone)").transform;
        var prefab = GimmicMgr.instance.GetPrefab(5);
        // A second box built with all-zero Setup arguments serves as the endless case.
        var endless = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        endless.GetComponent<GMTreasure>().Setup(0, 0, 0, 0);
        endless.GetComponent<GMTreasure>().Begin();
        Play.Until(() => box.Find("Main").gameObject.activeSelf, 120, "box opened up");
        // Burn comes 600 frames (10 s) after Main opens, ±2. Seventy frames later the stage box is
        // destroyed while the endless box still shows Main.
        Assert.InRange(FramesUntil(() => box.Find("Burn").gameObject.activeSelf), 598, 602);
        Play.Frames(70);
        Assert.True(box == null);
        Assert.True(endless.transform.Find("Main").gameObject.activeSelf);

        // Creates 40 boxes with the given gimmickId and val as Setup's last argument, runs one
        // frame and counts survivors. Type 8 keeps all 40 at 100 and some but not all at 50; type
        // 5 keeps all 40 even at -1.
        int Kept(int id, float val)
        {
            var boxes = Enumerable.Range(0, 40).Select(_ => Object.Instantiate(prefab, Vector3.zero, Quaternion.identity)).ToList();
            foreach (var b in boxes) b.GetComponent<GMTreasure>().Set("gimmickId", id).Setup(0, 0, 0, val);
            Play.Frames(1);
            return boxes.Count(b => b != null);
        }
        Assert.Equal(40, Kept(8, 100));
        Assert.InRange(Kept(8, 50), 1, 39);
        Assert.Equal(40, Kept(5, -1));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Violet_box_spawns_enemy_1_above_itself_and_ignores_hits_for_1_s()
    {
        ToStage();
        Play.Until(() => On("GMTreasure(Clone)/Main"), 120, "box opened up");
        var main = Go("GMTreasure(Clone)/Main");
        int Spawned() => Object.FindObjectsOfType<Enemy>().Count(e => e.MyId == 1);
        var at = main.transform.position;
        Play.Run("hit Ball GMTreasure(Clone)/Main");
        var enemy = Object.FindObjectsOfType<Enemy>().Single(e => e.MyId == 1);
        // The spawned enemy 1 stands at Main's x, 0.64 above it; a hit effect appears and Main
        // plays Open.
        Assert.Equal(at.x, enemy.transform.position.x, 2);
        Assert.Equal(at.y + 0.64f, enemy.transform.position.y, 1);
        Assert.NotNull(Go("GMTreVioletHitEfc(Clone)"));
        Assert.Equal("Open", main.GetComponent<Animator>().CurrentState);
        // A hit 55 frames after the spawn adds nothing, while one 60 frames after it spawns a
        // second enemy, so hits are ignored for 1 s.
        Play.Run("frames 55", "hit Ball GMTreasure(Clone)/Main");
        Assert.Equal(1, Spawned());
        Play.Run("frames 5", "hit Ball GMTreasure(Clone)/Main");
        Assert.Equal(2, Spawned());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Switch_state_is_shared_blocks_follow_it_frame_by_frame_and_ignore_it_while_paused()
    {
        ToStage();
        var block = Object.FindObjectsOfType<BlockSwitch>().First();
        var sr = block.GetComponent<SpriteRenderer>();
        var appear = block.Get<Sprite[]>("sprAppearList");
        Assert.True(GimmicMgr.instance.IsSwitch(0));         // the switch row's value1 (GameInit)
        Play.Run("hit Ball GMSwitch(Clone)");
        Assert.False(GimmicMgr.instance.IsSwitch(0));
        Assert.False(block.GetComponent<BoxCollider2D>().enabled);
        // The hit turns the shared state off. The collider goes at once, and the sprite steps
        // through appear[3], [2], [1], [0], one per frame, then hides.
        Assert.Equal(appear[3], sr.sprite);
        var shown = new List<Sprite>();
        for (int i = 0; i < 4; i++) { Play.Frames(1); shown.Add(sr.enabled ? sr.sprite : null); }
        Assert.Equal(new[] { appear[2], appear[1], appear[0], null }, shown);

        // While paused, a hit still turns the state back on, yet the block stays hidden. After
        // Continue it shows appear[3] with its collider on within 5 frames.
        Play.Run("click PauseButton", "hit Ball GMSwitch(Clone)", "frames 60");
        Assert.True(GimmicMgr.instance.IsSwitch(0));
        Assert.False(sr.enabled);
        Play.Run("click Continue");
        Play.Until(() => GameSystem.instance.GetGameStatus() != GameSystem.GameState.PAUSE, 300, "resumed");
        Play.Frames(5);
        Assert.True(sr.enabled && block.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(appear[3], sr.sprite);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Moving_wall_counts_frames_and_goes_to_and_fro_between_its_points_with_waits()
    {
        Play.ToStage(0);
        var mw = Play.Find<MovingWall>("MovingWall");
        // Rotated 90 degrees, with a collider the size of wallSize.
        Assert.Equal(90f, mw.transform.eulerAngles.z, 1);
        Assert.Equal(mw.wallSize, mw.GetComponent<BoxCollider2D>().size);
        var runs = new List<string>();
        string last = null;
        int n = 0;
        for (int i = 0; i < 900; i++)
        {
            var p = mw.transform.position;
            var at = p == mw.startPos ? "start" : p == mw.endPos ? "end" : "moving";
            // Sums frames into runs of start, end or moving, so "end62" means 62 frames at endPos;
            // a run is recorded only when the next one begins.
            if (at != last) { if (last != null) runs.Add(last + n); (last, n) = (at, 0); }
            n++;
            Play.Frames(1);
        }
        // 60 and 120 are frames (gamestart/moveend/movestart 60, start_end/end_start 120)
        Assert.Contains("moving118 end62 moving118 start62 moving118", string.Join(" ", runs));
        var now = Object.Instantiate(mw);   // no wait at the start nor at the end point
        (now.gamestart_time, now.moveend_time) = (0, 0);
        Play.Frames(1);
        Play.Until(() => now.transform.position == now.endPos, 130, "the wall at its end point");
        Play.Frames(2);
        Assert.NotEqual(now.endPos, now.transform.position);
    }

    [Fact]
    public void Gimmicks_hold_while_the_game_is_paused()
    {
        ToStage();
        var panel = Go("GMAccelPanel(Clone)").GetComponent<BoxCollider2D>();
        var box = Go("GMTreasure(Clone)");
        Play.Until(() => panel.enabled && On("GMTreasure(Clone)/Main"), 600);
        // With the box hit and the game paused for 400 frames, the panel would otherwise have
        // turned off and the box moved on, yet both stay unchanged.
        Play.Run("hit Ball GMTreasure(Clone)/Main", "click PauseButton");
        var at = box.transform.position;
        Play.Frames(400);
        Assert.True(panel.enabled);
        Assert.Equal(at, box.transform.position);
        Play.Run("click Continue");
        Play.Until(() => GameSystem.instance.GetGameStatus() != GameSystem.GameState.PAUSE, 300, "resumed");
        Play.Run("hit Ball GMTreasure(Clone)/Main");
        Assert.Single(Object.FindObjectsOfType<Enemy>(), e => e.MyId == 1);  // the 1 s hit guard held too
        // After resuming, the panel cycle and the box's movement both continue.
        Play.Until(() => !panel.enabled, 200, "panel goes on after the pause");
        Play.Until(() => box.transform.position != at, 200, "box goes on after the pause");
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
