/*
 * Drives the first four bosses through the host's play commands and checks their rules against
 * live objects. Each test jumps to a boss stage with Play.ToStage and starts the game. It then
 * steps frames or fires ball hits until a condition holds, reading the gauge image, the flash
 * material and an object's host name through the helpers below. Job is shared by the four
 * spawn-to-clear tests, each supplying its own check that the boss's parts are running. Every test
 * ends by asserting that the engine counted no exceptions.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Bosses 00 to 03 (reached at their stages as the debug stage select jumps there) and their rules:
// HP from the boss table (body row 0 = 15, parts row 1 = 3), the gauge, hit damage and flashes, parts, death, pause.
public class Bosses1Tests
{
    /// <summary>
    /// True once the game state is stage clear; Beat keeps hitting until this holds.
    /// </summary>
    static bool Cleared => GameSystem.instance.GetGameStatus() == GameSystem.GameState.STAGE_CLEAR;
    /// <summary>
    /// The gauge is looked up afresh on every read, so this follows whichever BossHPGauge is live.
    /// </summary>
    static Image Gauge => Object.FindObjectOfType<BossHPGauge>().Get<Image>("imgGauge");
    /// <summary>
    /// Flash state lives on the shared material of the object's SpriteRenderer; the tests read its
    /// _Toggle int and _Color.
    /// </summary>
    static Material Flash(Component c) => c.GetComponent<SpriteRenderer>().sharedMaterial;
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    /// <summary>The host's name for that object ("NAME#k" when several share the name).</summary>
    static string Named(GameObject go) => Enumerable.Range(0, 20).Select(k => $"{go.name}#{k}").First(n => GameHost.Find(n) == go);

    /// <summary>
    /// The hit is aimed by host name so that objects sharing a name are told apart. Named tries
    /// suffixes #0 to #19, and First throws if none of them resolves to this object.
    /// </summary>
    static void Hit(Component c) => Play.Run($"hit Ball {Named(c.gameObject)}");

    /// <summary>
    /// Each round fires one hit and then checks the condition, so the condition sees that hit's
    /// effect; 40 is the limit passed to Play.Until.
    /// </summary>
    static void HitUntil(Component c, Func<bool> done, string what) => Play.Until(() => { Hit(c); return done(); }, 40, what);
    static void Beat(Component boss) => HitUntil(boss, () => Cleared, "boss beaten");

    // The job: spawned with HP from its table and a gauge; moves, shoots and runs its parts; a hit flashes it and
    // lowers its HP and the gauge; at 0 HP it burns and the stage is cleared.
    static void Job<T>(int stage, Func<bool> parts) where T : BossStageEnemyBase
    {
        Play.ToStage(stage);
        var boss = Play.Find<T>(typeof(T).Name + "(Clone)");
        // A fresh boss has full table HP, with max and current both 15.
        Assert.Equal((15f, 15f), (boss.HpMax, boss.Hp));
        Assert.True(Gauge.gameObject.activeInHierarchy);
        Play.StartGame();
        var from = boss.transform.position;
        // Bullets and the boss-specific parts check must hold together, so both behaviours have
        // started before the first hit.
        Play.Until(() => All<EBullet>().Length > 0 && parts(), 1500, "shots and parts");
        // By then the boss must have left its spawn point.
        Assert.NotEqual(from, boss.transform.position);
        Hit(boss);
        // One hit may take 0.45 to 1.35 HP, which is 0.9 times a 0.5 to 1.5 hit, leaving 13.65 to
        // 14.55.
        Assert.InRange(boss.Hp, 15f - 1.5f * 0.9f, 15f - 0.5f * 0.9f);
        // The gauge fill tracks hp / 15 to three decimals: 14 HP gives about 0.933.
        Assert.Equal(boss.Hp / 15f, Gauge.fillAmount, 3);
        // _Toggle 1 means the hit flash is lit right after the hit.
        Assert.Equal(1, Flash(boss).GetInt("_Toggle"));
        Beat(boss);
        // The death must play Effect113, seen in the host's log.
        Assert.Contains("[sound] Effect113", Play.Log);
        // After death the enemy manager holds a burning object with BossBurning, and no gauge
        // object is left.
        Assert.NotNull(GameEnemyMgr.Instance.bossBurningObj.GetComponent<BossBurning>());
        Assert.Null(Object.FindObjectOfType<BossHPGauge>());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>
    /// Job takes the debug stage select index, and its lambda is that boss's parts check: here,
    /// four heads each at 3 HP.
    /// </summary>
    [Fact]
    public void Boss_00_pops_four_heads_that_roam_and_shoot_takes_hits_and_burns_to_clear_1_3()
        => Job<Boss_00>(2, () => All<Boss_00Child>().Count(h => h.Hp == 3f) == 4);

    /// <summary>
    /// Both arms must be off any multiple of 180 degrees, that is swung, and eight joints must
    /// exist.
    /// </summary>
    [Fact]
    public void Boss_01_swings_two_arms_shoots_takes_hits_and_burns_to_clear_2_1()
        => Job<Boss_01>(3, () => All<Boss_01RootJointRotate>().All(a => a.transform.eulerAngles.z % 180f != 0f) && All<Boss_01Joint>().Length == 8);

    /// <summary>
    /// Six parts at 3 HP, each more than 1 unit from the boss's centre, so they are out on their
    /// orbit.
    /// </summary>
    [Fact]
    public void Boss_02_orbits_its_parts_shoots_takes_hits_and_burns_to_clear_3_1()
        => Job<Boss_02>(4, () => All<Boss_02Child>().Count(p => p.Hp == 3f && p.transform.localPosition.magnitude > 1f) == 6);

    /// <summary>
    /// For Boss_03 the parts check is any enemy whose name starts with gm12TimerPlate.
    /// </summary>
    [Fact]
    public void Boss_03_bounces_around_shoots_drops_timer_plates_takes_hits_and_burns_to_clear_4_1()
        => Job<Boss_03>(5, () => All<BossStageEnemyBase>().Any(b => b.name.StartsWith("gm12TimerPlate")));

    [Fact]
    public void Hit_damage_scales_with_character_power_and_the_flash_warns_below_half_then_faster_below_30_percent()
    {
        Play.ToStage(2);
        Play.StartGame();
        var boss = Play.Find<Boss_00>("Boss_00(Clone)");
        // flashState is read as its enum text: None, Slow or Fast.
        string State() => boss.Get<object>("flashState").ToString();
        float Damage(int chara)
        {
            // The played character is switched before the hit so that its power sets the damage.
            UserData.PlayCharaInfo = CharacterTable.getCharaInfoCharaId(chara);
            // Reseeding with 7 before each hit gives both hits the same random roll, so the ratio
            // below reflects only the character's power.
            UnityEngine.Random.InitState(7);
            float hp = boss.Hp;
            Hit(boss);
            return hp - boss.Hp;
        }
        // Character 1 is hit first and then character 0, on the same boss.
        float strong = Damage(1), weak = Damage(0);
        Assert.InRange(strong, 0.5f, 1.5f);
        // Character 0 does 0.9 of character 1's damage: a 1.2 hit becomes 1.08.
        Assert.Equal(0.9f, weak / strong, 3);
        // Above half HP the flash colour is white with alpha 0 and the state is None.
        Assert.Equal(new Color(1f, 1f, 1f, 0f), Flash(boss).GetColor("_Color"));
        Assert.Equal("None", State());
        // 7.5 is half of the 15 max; at or below it the flash turns Slow.
        HitUntil(boss, () => boss.Hp <= 7.5f, "half HP");
        Assert.Equal("Slow", State());
        // The warning flash shows as _Toggle 1 with a green channel under 0.5.
        Play.Until(() => Flash(boss).GetInt("_Toggle") == 1 && Flash(boss).GetColor("_Color").g < 0.5f, 60, "HP warning flash");
        // 4.5 is 30% of 15; from there the flash is Fast.
        HitUntil(boss, () => boss.Hp <= 4.5f, "30% HP");
        Assert.Equal("Fast", State());
        Assert.Equal(boss.Hp / 15f, Gauge.fillAmount, 3);
        Play.Frames(60);
        // 60 frames after the last hit, no BossHit(Clone) effect may remain.
        Assert.DoesNotContain(All<Transform>(), t => t.name == "BossHit(Clone)");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_00_heads_have_their_own_HP_die_alone_and_the_next_pop_revives_them()
    {
        Play.ToStage(2);
        Play.StartGame();
        // Heads count as out once all four have their colliders enabled.
        Play.Until(() => All<Boss_00Child>().Count(h => h.GetComponent<Collider2D>().enabled) == 4, 300, "heads out");
        var boss = Play.Find<Boss_00>("Boss_00(Clone)");
        var head = All<Boss_00Child>()[0];
        // Hits start only once the head's Body animator is in Pop.
        Play.Until(() => head.transform.Find("Body").GetComponent<Animator>().CurrentState == "Pop", 180, "the head's Pop");
        HitUntil(head, () => head.Hp <= 0f, "head dead");
        // Killing a head leaves the boss at its full 15 HP, because heads have their own HP.
        Assert.Equal(15f, boss.Hp);
        Assert.Contains("[sound] Effect112", Play.Log);
        // Dead is checked on the head's own animator, not on its Body child's.
        Assert.Equal("Dead", head.GetComponent<Animator>().CurrentState);
        Play.Frames(70);
        // The head is deactivated, not destroyed, so the same reference comes back at the next pop
        // with 3 HP.
        Assert.False(head.gameObject.activeSelf);
        Play.Until(() => head.gameObject.activeSelf, 6000, "next pop");
        Assert.Equal(3f, head.Hp);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_00_heads_end_patterns_B_and_C_in_step_with_the_boss_at_another_action_rate()
    {
        Play.ToStage(2);
        Play.StartGame();
        var boss = Play.Find<Boss_00>("Boss_00(Clone)");
        // childList is the boss's own array, so the test watches the same heads the boss moves.
        var heads = boss.Get<Boss_00Child[]>("childList");
        // Append with BossStageEnemyBase puts the boss after its heads in one sequence, and all
        // five get action rate 0.25 together.
        foreach (var b in heads.Append<BossStageEnemyBase>(boss)) b.Set("actionRate", 0.25f);
        // The array is cloned so that the snapshot does not change along with the boss's array.
        int[] Slots() => (int[])boss.Get<int[]>("slot").Clone();
        // At each pattern's end every head has moved to its next slot (z = -slot) before the boss starts the next one.
        foreach (var what in new[] { "pattern B", "pattern C", "pattern B again" })
        {
            var slots = Slots();
            // A pattern has ended once the slot array differs from the snapshot; 3000 is the
            // limit.
            Play.Until(() => !Slots().SequenceEqual(slots), 3000, what);
            // The heads are compared against the snapshot taken before the change: a head whose
            // old slot was 2 must stand at z = -2.
            Assert.Equal(slots.Select(s => -(float)s), heads.Select(h => h.transform.position.z));
        }
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_01_arm_breaks_at_0_HP_pattern_C_restores_it_and_after_the_second_break_it_stays_broken()
    {
        Play.ToStage(3);
        Play.StartGame();
        Play.Frames(120);
        var boss = Play.Find<Boss_01>("Boss_01(Clone)");
        var arm = Play.Find<Boss_01JointCtl>("Arm_0");
        var joints = GameObject.Find("Joints_0");
        // A fresh arm's joints total 3 HP.
        Assert.Equal(3f, arm.JointTotalHp);
        var hand = GameObject.Find("Hand_0").transform;
        // Hits go to the hand, and the arm breaks once its joint HP runs out.
        HitUntil(hand, () => arm.IsBrokenJoint, "arm broken");
        // A broken arm has 0 joint HP, one counted break, Joints_0 hidden and its animator off.
        Assert.Equal((0f, 1, false, false), (arm.JointTotalHp, arm.BrokenCount, joints.activeSelf, arm.Anim.enabled));
        // The boss's HP and the other arm stay untouched.
        Assert.Equal(15f, boss.Hp);
        Assert.True(GameObject.Find("Joints_1").activeSelf);
        // Pattern C brings the joints back; 1200 is the limit.
        Play.Until(() => joints.activeSelf, 1200, "arm restored");
        // The arm is restored with its full 3 joint HP and its animator running again.
        Assert.Equal((3f, true), (arm.JointTotalHp, arm.Anim.enabled));
        HitUntil(hand, () => arm.IsBrokenJoint, "arm broken again");
        Assert.Equal(2, arm.BrokenCount);
        Play.Frames(900);
        // After the second break, 900 frames pass and the joints stay hidden.
        Assert.False(joints.activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_02_has_six_parts_in_world_3_and_eight_elsewhere_a_dead_part_comes_back_at_the_next_pop()
    {
        Play.ToStage(4);
        Play.StartGame();
        // 240 frames let the parts spawn before they are collected.
        Play.Frames(240);
        var boss = Play.Find<Boss_02>("Boss_02(Clone)");
        var parts = All<Boss_02Child>();
        Assert.Equal(6, parts.Length);
        // Pattern B's fast orbit starts each part where it is on its circle.
        var was = parts.Select(p => (Vector2)p.transform.localPosition).ToArray();
        Play.Until(() =>
        {
            for (int i = 0; i < parts.Length; i++)
            {
                Vector2 now = parts[i].transform.localPosition;
                // A part out past radius 1.4 may move at most 0.5 between checks; a larger jump
                // would mean it restarted elsewhere on its circle.
                if (now.magnitude > 1.4f && was[i].magnitude > 1.4f) Assert.InRange((now - was[i]).magnitude, 0f, 0.5f);
                was[i] = now;
            }
            // The loop ends once the boss has dropped below y = 1.
            return boss.transform.position.y < 1f;
        }, 1500, "pattern B");
        HitUntil(parts[0], () => parts[0].Hp <= 0f, "part dead");
        Assert.Equal(15f, boss.Hp);
        Play.Frames(70);
        Assert.False(parts[0].gameObject.activeSelf);
        // The same part returns within 1500 with its 3 HP.
        Play.Until(() => parts[0].gameObject.activeSelf, 1500, "next pop");
        Assert.Equal(3f, parts[0].Hp);

        Play.ToStage(2);
        var world1 = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Main/Enemy/Boss/Boss_02"));
        Play.Frames(2);
        // On stage 2 a Boss_02 prefab instantiated by hand has eight parts. The true argument
        // counts inactive ones too, and the two frames let its setup run.
        Assert.Equal(8, world1.GetComponentsInChildren<Boss_02Child>(true).Length);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_01_arms_stopped_in_pattern_B_stay_still_through_a_pause()
    {
        Play.ToStage(3);
        Play.StartGame();
        var arm = All<Boss_01RootJointRotate>()[0].transform;
        // Attack on the first arm's animator is the stop in pattern B.
        Play.Until(() => arm.GetComponent<Animator>().CurrentState == "Attack", 1500, "pattern B");
        float z = arm.eulerAngles.z;
        Play.Frames(2);
        // The stopped arm holds its angle over two frames before the pause.
        Assert.Equal(z, arm.eulerAngles.z);
        // Escape pauses the game and a click on Continue resumes it; the wait below covers the
        // resume taking effect.
        Play.Run("key Escape", "click Continue");
        Play.Until(() => GameSystem.instance.GetGameStatus() != GameSystem.GameState.PAUSE, 600, "resumed");
        Play.Frames(30);
        // 30 frames after resuming, the stopped arm still has the same angle.
        Assert.Equal(z, arm.eulerAngles.z);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Boss_01_death_hides_its_arms_and_burns_until_the_result_ends_the_burning_then_the_boss_goes()
    {
        Play.ToStage(3);
        Play.StartGame();
        Play.Frames(60);
        var boss = Play.Find<Boss_01>("Boss_01(Clone)");
        Beat(boss);
        Assert.Equal("Dead", boss.GetComponent<Animator>().CurrentState);
        // Unity's Object truth test gives false for missing objects, so neither joint group may be
        // found.
        Assert.False(GameObject.Find("Joints_0") || GameObject.Find("Joints_1"));
        Play.Frames(120);
        // 120 frames after death, both the boss and the burning object still exist.
        Assert.True(boss && GameEnemyMgr.Instance.bossBurningObj);
        // Each round presses the left mouse button to advance the result until the burning object
        // is gone; 300 is the limit.
        Play.Until(() => { Play.Run("key Mouse0"); return !GameEnemyMgr.Instance.bossBurningObj; }, 300, "burning ended");
        Play.Frames(2);
        // Two frames later the boss has removed itself.
        Assert.False(boss);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Pause_freezes_boss_02_its_parts_and_their_tweens_and_continue_resumes_them()
    {
        Play.ToStage(4);
        Play.StartGame();
        Play.Frames(300);
        var boss = Play.Find<Boss_02>("Boss_02(Clone)");
        // The positions of every part, with the boss's last.
        Vector3[] Places() => All<Boss_02Child>().Select(p => p.transform.position).Append(boss.transform.position).ToArray();
        Play.Run("key Escape");
        Assert.Equal(GameSystem.GameState.PAUSE, GameSystem.instance.GetGameStatus());
        var frozen = Places();
        Play.Frames(120);
        // 120 paused frames leave every position unchanged.
        Assert.Equal(frozen, Places());
        Assert.Equal(0f, boss.GetComponent<Animator>().speed);
        // After Continue and 200 frames, NotEqual passes if any one position has changed.
        Play.Run("click Continue", "frames 200");
        Assert.NotEqual(frozen, Places());
        Assert.Equal(1f, boss.GetComponent<Animator>().speed);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
