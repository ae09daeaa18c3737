/*
 * Exercises enemies and their bullets in the first stage through the game host: spawning by table
 * time, scale-in, movement, act and shot scripts, ball hits, reflected and stunned bullets, and
 * the monkey's respawns. Small helpers look enemies up by table id and read GameEnemyMgr's
 * killsCount field by name. They also build the NAME#k names that the host's hit and trigger
 * commands need. NextBullet waits for a bullet that was not there before, which lets a test follow
 * one shot at a time. After each scripted collision, assertions compare HP, score, kill count and
 * animator states.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// Enemies and enemy bullets in stage 1-1, whose enemy table (Table/Enemy/enc_1_1) holds: 1 pot (treasure
// box only, act003), 2 angel (spawn 0 s, act001, no shot), 3 robot (2 s, HP 2, aimed shot001), 4 plant (4 s, beam
// shot002), 5 monkey (6 s, respawns 3 s after its death, twice).
public class EnemyTests
{
    /// <summary>
    /// Null until an enemy with that table id exists and again once it is destroyed; if two share
    /// an id, the first one found is taken.
    /// </summary>
    static Enemy E(int id) => Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => e.MyId == id);
    static int Kills => GameEnemyMgr.Instance.Get<int>("killsCount");
    static int Score => GameSystem.instance.GetScore(0);
    static EBullet[] Bullets => Object.FindObjectsOfType<EBullet>();

    // The host's name of an object: "NAME#k".
    static string N(Component c) => c.name + "#" + Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == c.name).ToList().IndexOf(c.gameObject);
    /// <summary>
    /// Same name for an enemy by table id. In NAME#k, k is the index of the object among all
    /// objects with that name, in FindObjectsOfType order; the second "EBullet(Clone)" found, for
    /// example, gives "EBullet(Clone)#1".
    /// </summary>
    static string N(int id) => N(E(id));

    /// <summary>
    /// Waits until the enemy exists and its state is EnemyState.None; tests call this before
    /// following its act or hitting it.
    /// </summary>
    static Enemy Ready(int id)
    {
        Play.Until(() => E(id) != null && E(id).MyState == Enemy.EnemyState.None, what: "enemy " + id);
        return E(id);
    }

    /// <summary>
    /// Snapshots the live bullets, waits until a new one appears, runs three more frames, and
    /// returns the first new bullet found.
    /// </summary>
    static EBullet NextBullet()
    {
        var old = Bullets;
        Play.Until(() => Bullets.Any(b => !old.Contains(b)), what: "a shot");
        Play.Frames(3);
        return Bullets.First(b => !old.Contains(b));
    }

    [Fact]
    public void Enemy_spawns_scales_in_moves_shoots_and_dies_to_the_ball()
    {
        Play.ToStage(0);
        Play.StartGame();
        // The robot (id 3) spawns at (1, 2, 0) below full scale and grows to defaultScale within
        // 90 frames.
        Play.Until(() => E(3) != null, what: "robot");
        var robot = E(3);
        Assert.Equal(new Vector3(1f, 2f, 0f), robot.transform.position);
        Assert.True(robot.transform.localScale.x < 1f);
        Play.Until(() => robot.transform.localScale == robot.defaultScale, 90, "scaled in");
        // A changed y twenty frames later shows it moves, and NextBullet shows it shoots.
        float y = robot.transform.position.y;
        Play.Frames(20);
        Assert.NotEqual(y, robot.transform.position.y);
        NextBullet();
        int score = Score;
        // With HP 2, the first ball hit leaves 1 HP and adds 100 points without a kill. The second
        // hit kills the robot, adds another 100 points and counts one kill.
        Play.Run($"hit Ball {N(3)}");
        Assert.Equal((1f, score + 100, 0), (robot.MyHp, Score, Kills));
        Play.Run($"hit Ball {N(3)}");
        Assert.Equal((Enemy.EnemyState.Dead, score + 200, 1), (robot.MyState, Score, Kills));
        Assert.Contains("[sound] Effect94", Play.Log);
        Play.Until(() => E(3) == null, 90, "robot gone");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Reflected_bullet_kills_an_enemy_stunned_bullet_stuns_the_player()
    {
        Play.ToStage(0);
        Play.StartGame();
        var b = NextBullet();
        // A bullet that hits the centre flipper is reflected: it is flagged, moved to the
        // EBulletReflect layer and sent upward.
        Play.Run($"hit {N(b)} FlipperCenter");
        Assert.True(b.IsReflectFlipperCheck);
        Assert.Equal(Layers.EBulletReflect, b.gameObject.layer);
        Assert.True(b.Velocity.y > 0f);
        // The reflected bullet kills the angel (id 2) at once and counts as a kill; the bullet
        // then plays Dead and is destroyed within 90 frames.
        Play.Run($"hit {N(b)} {N(2)}");
        Assert.Equal((Enemy.EnemyState.Dead, 1), (E(2).MyState, Kills));
        Assert.Equal("Dead", b.mainAnim.CurrentState);
        Play.Until(() => b == null, 90, "burnt bullet gone");

        b = NextBullet();
        // A bullet reaching BottomKill stops and enters Stun. When the character stays on it, the
        // character is stunned, the bullet plays StunEnd and playerHitsCount becomes 1.
        Play.Run($"hit {N(b)} BottomKill");
        Assert.Equal(("Stun", Vector2.zero), (b.mainAnim.CurrentState, b.Velocity));
        Play.Run($"trigger {N(b)} Character stay");
        Assert.Equal(PlayerCharacter.PlayerState.Stun, Play.Find<PlayerCharacter>("Character").getState());
        Assert.Equal("StunEnd", b.mainAnim.CurrentState);
        Assert.Contains("[sound] StunChr0", Play.Log);
        Assert.Equal(1, GameEnemyMgr.Instance.Get<int>("playerHitsCount"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Act_and_shot_tables_loop_from_tag_to_repeat_aim_beam_wait_and_kill()
    {
        Play.ToStage(0);
        Play.StartGame();
        // act003 (the pot from the violet treasure box): Vertical +0.6, Wait 5, Vertical +4, Kill, End.
        Play.Until(() => GameObject.Find("Main") != null, what: "treasure box");
        // The pot appears 0.64 above the treasure box's Main part, so y0 is its start height.
        float y0 = GameObject.Find("Main").transform.position.y + 0.64f;
        Play.Run("hit Ball Main");
        var pot = E(1);
        Assert.Equal(Enemy.EnemyType.Pot, pot.MyType);
        // Sixty frames after spawning, the pot is 0.6 higher, and it is still there 240 frames
        // later (300 frames = the 5 s wait).
        Play.Frames(60);
        Assert.Equal(y0 + 0.6f, pot.transform.position.y, 3);
        Play.Frames(240);
        Assert.Equal(y0 + 0.6f, pot.transform.position.y, 3);
        // The act's Kill removes the pot without adding to the player's kill count.
        int kills = Kills;
        Play.Until(() => E(1) == null, 180, "pot killed by its act");
        Assert.Equal(kills, Kills);

        // act001: Tag, Horizontal 1.2 (2 s), Horizontal -1.2 (2 s), Repeat; shot 0: no table.
        var angel = Ready(2);
        // The angel reaching x = 1.2, -1.2, 1.2, -1.2 in turn shows Repeat jumping back to Tag;
        // each leg may take up to 150 frames.
        foreach (float x in new[] { 1.2f, -1.2f, 1.2f, -1.2f })
            Play.Until(() => Mathf.Abs(angel.transform.position.x - x) < 0.01f, 150, "angel at " + x);
        Assert.Contains("Enemy[id:2][type:Angel][actId:1][shotId:0] repeat start!!", Play.Log);
        // Shot id 0 has no table, which is logged as a warning and throws nothing.
        Assert.Contains("Warning: enemy shot data no", Play.Log);

        // shot001: Tag, Shot (pattern 0, aimed, every 3 s), Repeat.
        var robot = Ready(3);
        var b = NextBullet();
        // Aimed shot: the bullet's direction lies within about 8 degrees of the line to the player
        // (dot over 0.99), and the next shot comes about 180 frames (3 s) later.
        int f0 = Time.frameCount;
        Vector2 toPlayer = (GameObject.Find("Player").transform.position - robot.transform.position).normalized;
        Assert.True(Vector2.Dot(b.Velocity.normalized, toPlayer) > 0.99f);
        NextBullet();
        Assert.InRange(Time.frameCount - f0, 175, 185);

        // shot002: Tag, Beam (every 4 s), Repeat: the beam freezes the character it touches.
        var plant = Ready(4);
        // The plant's beam appears within 300 frames while the plant plays Attack. A trigger on
        // the beam's Laser child freezes the character, and the beam is gone within 150 frames.
        Play.Until(() => GameObject.Find("EBeam") != null, 300, "beam");
        Assert.Equal("Attack", plant.GetComponent<Animator>().CurrentState);
        Play.Run("trigger EBeam/Laser Character");
        Assert.Equal(PlayerCharacter.PlayerState.Freez, Play.Find<PlayerCharacter>("Character").getState());
        Play.Until(() => GameObject.Find("EBeam") == null, 150, "beam end");
        GameObject.Find("Player").transform.SetParent(null);   // no "Player" under the camera: the shot goes unaimed
        // With no target found the robot still fires, and the run must stay free of exceptions.
        NextBullet();
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Enemies_spawn_by_table_time_and_the_monkey_respawns_twice_after_its_interval()
    {
        Play.ToStage(0);
        // The table clock runs before play starts: the angel (0 s) is out at once, but the robot
        // (2 s) is not yet.
        Assert.NotNull(E(2));
        Assert.Null(E(3));
        Play.Until(() => E(3) != null, what: "robot");
        Assert.NotNull(E(2));
        // The plant (4 s) comes about 120 frames after the robot (2 s), with ±5 frames allowed.
        int f0 = Time.frameCount;
        Play.Until(() => E(4) != null, what: "plant");
        Assert.InRange(Time.frameCount - f0, 115, 125);
        Play.StartGame();
        // Each of three lives: the monkey appears at (0.4, 2.8), takes two ball hits with a
        // flipper hit in between, and dies, adding one kill.
        for (int life = 0; life < 3; life++)
        {
            Play.Until(() => E(5) != null, 400, "monkey");
            Assert.True(Vector3.Distance(new Vector3(0.4f, 2.8f, 0f), E(5).transform.position) < 0.02f);
            Ready(5);
            Play.Run($"hit Ball {N(5)}", "hit Ball FlipperCenter", $"hit Ball {N(5)}");
            Assert.Equal(life + 1, Kills);
            Play.Until(() => E(5) == null, 90, "monkey gone");
            // The monkey is still absent 170 frames after it vanished and back 20 frames later
            // after the first two deaths, but not after the third.
            Play.Frames(170);
            Assert.Null(E(5));
            Play.Frames(20);
            Assert.Equal(life < 2, E(5) != null);
        }
        Play.Frames(300);
        Assert.Null(E(5));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Bullets_hurt_enemies_only_when_reflected_burn_on_blocks_and_stun_wears_off()
    {
        Play.ToStage(0);
        Play.StartGame();
        var b = NextBullet();
        // An unreflected bullet does no harm to the angel: its HP stays 1 and no kill counts. The
        // bullet keeps its default state and velocity, and touching the character leaves the
        // character's state None.
        Play.Run($"hit {N(b)} {N(2)}");
        Assert.Equal((1f, 0), (E(2).MyHp, Kills));
        Assert.Equal("Defalut", b.mainAnim.CurrentState);
        Assert.NotEqual(Vector2.zero, b.Velocity);
        Play.Run($"trigger {N(b)} Character stay");
        Assert.Equal(PlayerCharacter.PlayerState.None, Play.Find<PlayerCharacter>("Character").getState());

        // Reflected, then hitting a block, the bullet burns: Dead state and Effect106.
        Play.Run($"hit {N(b)} FlipperCenter", $"hit {N(b)} Block6");
        Assert.Equal("Dead", b.mainAnim.CurrentState);
        Assert.Contains("[sound] Effect106", Play.Log);

        b = NextBullet();
        // Left alone, a stunned bullet reaches StunEnd within 70 frames and is removed within 70
        // more, and the character was never stunned.
        Play.Run($"hit {N(b)} BottomKill");
        Play.Until(() => b.mainAnim.CurrentState == "StunEnd", 70, "stun over");
        Play.Until(() => b == null, 70, "bullet gone");
        Assert.Equal(PlayerCharacter.PlayerState.None, Play.Find<PlayerCharacter>("Character").getState());
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
