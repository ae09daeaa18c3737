/*
 * Plays the last four bosses through the host's commands and checks their shared rules along with
 * each boss's own parts, beams and patterns. Boss<T> starts a stage, checks the boss's table HP
 * and full gauge, and stores that gauge in a static field that Fill reads afterwards, so every
 * test calls it first. Hit checks one hit against HP, gauge and flash; Kill hits until HP reaches
 * 0; Defeat kills the boss and follows the death through to its removal.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Bosses 04 to 07 (stages 5-1, 6-1, 7-1, 7-2) and the rules they rest on: HP from the boss table and the
// gauge, parts that die and revive, beams, the death sequence, pause.
public class Bosses2Tests
{
    /// <summary>
    /// Set by Boss&lt;T&gt;; Fill, Hit and Defeat read it, so they rely on Boss&lt;T&gt; having run
    /// in the same test.
    /// </summary>
    static BossHPGauge gauge;

    /// <summary>The boss stage as the debug stage select starts it; the boss has its table HP (row 0: 15) and a full gauge.</summary>
    static T Boss<T>(int stageId) where T : BossStageEnemyBase
    {
        Play.ToStage(stageId);
        Play.StartGame();
        // This takes the first boss of type T found, and its name must be the prefab clone's.
        var boss = Object.FindObjectOfType<T>();
        Assert.Equal(typeof(T).Name + "(Clone)", boss.name);
        Assert.Equal(15f, boss.HpMax);
        Assert.Equal(15f, boss.Hp);
        gauge = Object.FindObjectOfType<BossHPGauge>();
        Assert.Equal(1f, Fill());
        return boss;
    }

    /// <summary>
    /// Reads the first Image found on the gauge object or under it, as the fill bar.
    /// </summary>
    static float Fill() => gauge.GetComponentInChildren<Image>().fillAmount;
    static int Bullets() => Object.FindObjectsOfType<EBullet>().Length;
    static string State(Component c) => c.GetComponent<Animator>().CurrentState;

    /// <summary>A ball hit: HP falls, the gauge shows hp / hpMax, the flash material lights.</summary>
    static void Hit(BossStageEnemyBase boss, string target)
    {
        float hp = boss.Hp;
        Play.Run("hit Ball " + target);
        // The check is against the HP from just before the hit, so any positive damage passes.
        Assert.True(boss.Hp < hp);
        // Fill equals hp / hpMax to 4 decimals: 13.8 of 15 gives 0.92.
        Assert.Equal(boss.Hp / boss.HpMax, Fill(), 4);
        Assert.Equal(1, boss.GetComponent<SpriteRenderer>().sharedMaterial.GetInt("_Toggle"));
    }

    static void Kill(BossStageEnemyBase part, string target)
    {
        // At most 100 hits, stopping as soon as HP reaches 0; the assert fails if 100 were not
        // enough.
        for (int i = 0; i < 100 && part.Hp > 0; i++) Play.Run("hit Ball " + target);
        Assert.True(part.Hp <= 0);
    }

    /// <summary>Hits to 0 HP: the boss burns, the gauge hides, the stage is cleared; after the result the burning
    /// ends and the boss removes itself.</summary>
    static void Defeat(BossStageEnemyBase boss, string target)
    {
        Kill(boss, target);
        // The killing hit clears the stage at once.
        Assert.Equal(GameSystem.GameState.STAGE_CLEAR, GameSystem.instance.GetGameStatus());
        Assert.Equal("Dead", State(boss));
        Assert.NotNull(GameEnemyMgr.Instance.bossBurningObj.GetComponent<BossBurning>());
        // The stored gauge must now be inactive.
        Assert.False(gauge.gameObject.activeSelf);
        Play.Frames(60);
        // 60 frames later the boss still exists, waiting on the result.
        Assert.True(boss != null);
        // Up to 40 rounds of a left click plus 30 frames, so at most 1200 frames, until the boss
        // has removed itself.
        for (int i = 0; i < 40 && boss != null; i++) Play.Run("key Mouse0", "frames 30");
        Assert.True(boss == null);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_04_and_its_twin_share_hp_shoot_and_at_0_hp_burn_and_clear_the_stage()
    {
        // Stage 6 holds Boss_04, and its twin is a separate object.
        var boss = Boss<Boss_04>(6);
        var twin = Play.Find<Boss_04Child_0>("Boss_04_Sub_0(Clone)");
        Assert.Equal(15f, twin.Hp);
        Play.Until(() => Bullets() > 0, what: "first shot");
        Hit(boss, "Boss_04(Clone)");
        // A hit on the boss or on the twin leaves both at the same HP.
        Assert.Equal(boss.Hp, twin.Hp);
        Play.Run("hit Ball Boss_04_Sub_0(Clone)");
        Assert.Equal(twin.Hp, boss.Hp);
        // The gauge follows that common HP over the boss's 15.
        Assert.Equal(boss.Hp / 15f, Fill(), 4);
        var twinPos = twin.transform.position;
        // The boss is killed through hits on the twin alone.
        Kill(boss, "Boss_04_Sub_0(Clone)");
        // The burning object is placed at the twin's position.
        Assert.Equal(twin.transform.position, GameEnemyMgr.Instance.bossBurningObj.transform.position);
        Assert.Equal("Dead", State(twin));
        // Defeat's own Kill finds HP already at 0, so it fires no hits and only checks the death
        // sequence.
        Defeat(boss, "Boss_04_Sub_0(Clone)");
        Assert.True(twin == null);
    }

    [Fact]
    public void Boss_04_bits_pop_with_table_hp_die_from_hits_and_pop_again()
    {
        Boss<Boss_04>(6);
        // Sub_04_1_0 is the first of six bits, which appear within 3000.
        Play.Until(() => GameObject.Find("Sub_04_1_0") != null, 3000, "bits pop");
        var bits = Enumerable.Range(0, 6).Select(i => Play.Find<Boss_04Child_1>("Sub_04_1_" + i)).ToArray();
        Assert.All(bits, b => Assert.Equal(3f, b.Hp));
        Kill(bits[0], "Sub_04_1_0");
        Assert.Equal("Dead", State(bits[0]));
        // A dead bit stops colliding at once and is inactive 40 frames later.
        Assert.False(bits[0].GetComponent<Collider2D>().enabled);
        Play.Frames(40);
        Assert.False(bits[0].gameObject.activeSelf);
        Play.Until(() => bits[0].gameObject.activeSelf, 2500, "bits pop again");
        // At the next pop the same bit returns with 3 HP and its collider on.
        Assert.Equal(3f, bits[0].Hp);
        Assert.True(bits[0].GetComponent<Collider2D>().enabled);
        Kill(bits[0], "Sub_04_1_0");
        // A second kill leaves its deadBarningObj active.
        Assert.True(bits[0].Get<GameObject>("deadBarningObj").activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_05_spreads_its_satellites_fires_its_beam_and_at_0_hp_burns_and_clears_the_stage()
    {
        var boss = Boss<Boss_05>(7);
        var subs = Enumerable.Range(0, 4).Select(i => Play.Find<Boss_05Child>($"Boss_05_Sub_{i}(Clone)")).ToArray();
        // The satellites start with 10 HP.
        Assert.All(subs, s => Assert.Equal(10f, s.Hp));
        var beam = boss.Get<Beam>("beam");
        Play.Until(() => beam.gameObject.activeSelf, what: "beam");
        // While the beam is on, every satellite is in Pop.
        Assert.All(subs, s => Assert.Equal("Pop", State(s)));
        // The beam goes off within 120, and by then bullets exist.
        Play.Until(() => !beam.gameObject.activeSelf, 120, "beam off");
        Assert.True(Bullets() > 0);
        Hit(boss, "Boss_05(Clone)");
        Defeat(boss, "Boss_05(Clone)");
        // The satellites are gone together with the boss.
        Assert.All(subs, s => Assert.True(s == null));
    }

    [Fact]
    public void Boss_05_satellite_dies_and_revives_in_pattern_K_and_pause_freezes_boss_and_satellites()
    {
        var boss = Boss<Boss_05>(7);
        var subs = Enumerable.Range(0, 4).Select(i => Play.Find<Boss_05Child>($"Boss_05_Sub_{i}(Clone)")).ToArray();
        Play.Until(() => State(subs[0]) == "Pop", what: "satellites spread");
        Kill(subs[0], "Boss_05_Sub_0(Clone)");
        Assert.Equal("Dead", State(subs[0]));
        // A satellite's death plays Effect112, seen in the host's log.
        Assert.Contains("[sound] Effect112", Play.Log);
        Play.Frames(40);
        Assert.False(subs[0].gameObject.activeSelf);

        // Waiting for the boss to leave x = 0 makes the pause catch it while moving.
        Play.Until(() => boss.transform.position.x != 0f, what: "boss moving");
        Play.Run("key Escape");
        // Satellite 0 is left out because it is inactive after its death.
        var moving = new Component[] { boss, subs[1], subs[2], subs[3] };
        var at = moving.Select(c => c.transform.position).ToArray();
        Play.Frames(120);
        Assert.Equal(at, moving.Select(c => c.transform.position));
        Assert.All(moving, c => Assert.Equal(0f, c.GetComponent<Animator>().speed));
        Play.Run("click Continue", "frames 200");
        // NotEqual passes if any one position differs after Continue and 200 frames.
        Assert.NotEqual(at, moving.Select(c => c.transform.position));

        Play.Until(() => subs[0].gameObject.activeSelf, 3000, "satellite revived");
        Assert.Equal(10f, subs[0].Hp);
        // The revived satellite has 10 HP and its collider on.
        Assert.True(subs[0].GetComponent<Collider2D>().enabled);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_06_pops_fires_its_beam_blows_bubbles_and_at_0_hp_burns_and_clears_the_stage()
    {
        var boss = Boss<Boss_06>(8);
        var effect = Object.FindObjectOfType<Boss_06Effect>();
        Play.Until(() => State(boss) == "Pop", what: "pop");
        // During the pop the effect plays pop_effect with its back object hidden, and it is off
        // once the beam fires.
        Assert.Equal("pop_effect", effect.Anim.CurrentState);
        Assert.False(effect.backObj.activeSelf);
        var beam = boss.Get<Beam>("beam");
        Play.Until(() => beam.gameObject.activeSelf, what: "beam");
        Assert.False(effect.gameObject.activeSelf);
        Play.Until(() => !beam.gameObject.activeSelf, 120, "beam off");
        // The beam is followed by six bubbles.
        Play.Until(() => Object.FindObjectsOfType<Boss_06Child>().Length == 6, what: "bubbles");
        Hit(boss, "Boss_06(Clone)");
        Defeat(boss, "Boss_06(Clone)");
        Assert.True(effect == null);
    }

    [Fact]
    public void Boss_06_bubbles_pop_on_a_hit_or_burst_with_5_shots_on_their_pattern_timings_up_to_pattern_N()
    {
        Boss<Boss_06>(8);
        Play.Until(() => Object.FindObjectsOfType<Boss_06Child>().Length == 6, what: "bubbles");
        var popped = Play.Find<Boss_06Child>("Boss_06_Sub(Clone)");
        // A bubble has 1 HP, so one hit puts it in Dead, and 35 frames later it has been
        // destroyed.
        Assert.Equal(1f, popped.Hp);
        Play.Run("hit Ball Boss_06_Sub(Clone)");
        Assert.Equal("Dead", State(popped));
        Play.Frames(35);
        Assert.True(popped == null);

        // Bullets are counted before the wait for a burst.
        int shots = Bullets();
        Boss_06Child[] Burst() => Object.FindObjectsOfType<Boss_06Child>().Where(b => State(b) == "Dead").ToArray();
        Play.Until(() => Burst().Length > 0, what: "burst");
        int bursts = Burst().Length;
        Play.Frames(15);
        // Each bubble that bursts adds 5 bullets within 15 frames: with 2 bursting, shots + 10.
        Assert.Equal(shots + 5 * bursts, Bullets());
        // Bursting bubbles stop colliding.
        Assert.All(Burst(), b => Assert.False(b.GetComponent<Collider2D>().enabled));
        Assert.Contains("[sound] Effect88", Play.Log);

        // Burst time limits of the set-up, living bubbles, in ChildIndex order.
        float[] Limits() => Object.FindObjectsOfType<Boss_06Child>().Where(b => b.IsSetup && State(b) != "Dead").OrderBy(b => b.ChildIndex).Select(b => b.burstTimeLimit).ToArray();
        // Waits up to 5000 for pattern K's exact set of limits.
        Play.Until(() => Limits().SequenceEqual(new[] { 2.2f, 1.6f, 1f, 1.3f, 1.7f, 2.3f }), 5000, "pattern K bubbles");
        // Then waits for every pattern K bubble to be gone.
        Play.Until(() => Object.FindObjectsOfType<Boss_06Child>().Length == 0, what: "pattern K bubbles gone");
        // Pattern N's set counts once six bubbles are up and the last limit is no longer 3; it
        // must then match these values.
        Play.Until(() => Limits().Length == 6 && Limits()[5] != 3f, 1500, "pattern N bubbles");
        Assert.Equal(new[] { 3f, 2f, 1f, 1.5f, 2.5f, 3.5f }, Limits());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_07_drops_on_its_pillar_fires_its_beams_and_at_0_hp_burns_and_clears_the_last_stage()
    {
        var boss = Boss<Boss_07>(9);
        // The last boss's stage sets the flag for the ending.
        Assert.True(GameSystem.instance.flgNextEnding);
        var pillar = boss.transform.Find("Pillar").gameObject;
        var subs = boss.Get<List<Boss_07Child>>("childList");
        // Four of the childList satellites start inactive.
        Assert.Equal(4, subs.Count(s => !s.gameObject.activeSelf));
        // The drop ends when the Pillar child is hidden, and the boss then waits.
        Play.Until(() => !pillar.activeSelf, what: "drop");
        Assert.Equal("Wait", State(boss));
        // The three Beam fields are read by name; the freeze beam fires before the kame beam.
        var beams = new[] { "beam", "beamFreeze", "beamKame" }.Select(n => boss.Get<Beam>(n)).ToArray();
        Play.Until(() => beams[1].gameObject.activeSelf, what: "freeze beam");
        Play.Until(() => !beams[1].gameObject.activeSelf, 120, "freeze beam off");
        Play.Until(() => beams[2].gameObject.activeSelf, what: "kame beam");
        // The kame beam's first Animator reaching End starts its ending.
        Play.Until(() => beams[2].Get<Animator[]>("anim")[0].CurrentState == "End", 120, "kame beam ends");
        Play.Frames(50);
        Assert.True(beams[2].gameObject.activeSelf);   // while its end animation (1 s) plays
        // It goes off within 20 more frames.
        Play.Until(() => !beams[2].gameObject.activeSelf, 20, "kame beam off");
        Assert.True(Bullets() > 0);
        Hit(boss, "Boss_07(Clone)");
        Defeat(boss, "Boss_07(Clone)");
    }

    [Fact]
    public void Boss_07_satellites_trail_shadows_die_with_them_revive_and_pause_freezes_them()
    {
        var boss = Boss<Boss_07>(9);
        var subs = boss.Get<List<Boss_07Child>>("childList");
        // Counts the active shadows under a satellite; a live one trails 3.
        int Shadows(Boss_07Child s) => s.GetComponentsInChildren<Boss_07ChildShadow>().Count(x => x.IsActive);
        Play.Until(() => subs.All(s => s.gameObject.activeSelf), what: "satellites pop");
        Assert.All(subs, s => Assert.Equal(5f, s.Hp));
        Play.Until(() => Shadows(subs[0]) == 3, what: "shadows");
        // Boss_07_Sub_0_0 is satellite 0's host name.
        Kill(subs[0], "Boss_07_Sub_0_0");
        Assert.Equal("Dead", State(subs[0]));
        // Its shadows go with it at once.
        Assert.Equal(0, Shadows(subs[0]));
        Play.Frames(40);
        Assert.False(subs[0].gameObject.activeSelf);

        // Waits until another satellite trails shadows, so the pause catches them moving.
        Play.Until(() => subs.Skip(1).Any(s => Shadows(s) > 0), what: "shadows of another");
        Play.Run("key Escape");
        // Takes in every satellite's shadows, the dead one's too, and all of them must hold still
        // while paused.
        var moving = new Component[] { boss }.Concat(subs.Skip(1)).Concat(subs.SelectMany(s => s.GetComponentsInChildren<Boss_07ChildShadow>())).ToArray();
        var at = moving.Select(c => c.transform.position).ToArray();
        Play.Frames(120);
        Assert.Equal(at, moving.Select(c => c.transform.position));
        Play.Run("click Continue", "frames 200");
        Assert.NotEqual(at, moving.Select(c => c.transform.position));

        Play.Until(() => subs[0].gameObject.activeSelf, 2000, "satellite pops again");
        // The satellite pops again within 2000 with its 5 HP back.
        Assert.Equal(5f, subs[0].Hp);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
