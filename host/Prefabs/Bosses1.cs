// Bosses 00 to 03 (stages 1-3, 2-1, 3-1, 4-1): the bodies, their parts and what their code reads.
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class Bosses1
    {
        public static void Register()
        {
            BossCommon.Register("Boss_00", Boss00);
            BossCommon.Register("Boss_01", Boss01);
            BossCommon.Register("Boss_02", Boss02);
            BossCommon.Register("Boss_03", Boss03);
        }

        // A boss root (HP row 0) with its death fire and HP gauge.
        static T Root<T>(string name) where T : BossStageEnemyBase
            => BossCommon.Body<T, BoxCollider2D>(name, null, 0).Set("deadBarningPrefab", BossCommon.Burning).Set("bossHpGauge", BossCommon.Gauge);

        // A part prefab (HP row 1): its collider (col), its burn, and more animators on children.
        static GameObject Part<T>(string name, params Animator[] more) where T : BossStageEnemyBase => Engine.BuildAsset(() =>
        {
            var p = BossCommon.Body<T, PolygonCollider2D>(name, null, 1, more);
            foreach (var a in more) a.transform.SetParent(p.transform, false);
            return p.Set("sprites", p.GetComponentsInChildren<SpriteRenderer>(true)).Set("col", p.gameObject).Set("burnPrefab", BossCommon.SmallBurn(name + "Burn")).gameObject;
        });

        static Animator Anim(string name) => Obj(name, (Transform)null, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();

        // Four heads (animators HEAD = own, BODY = child) that pop around the body.
        static GameObject Boss00() => Root<Boss_00>("Boss_00").Set("childPrefab", Part<Boss_00Child>("Boss_00Child", Anim("Body"))).gameObject;

        // Two rotating arms (Arm_i: rotation, HP, animator) of segments and a hand (Joints_i).
        static GameObject Boss01()
        {
            var boss = Root<Boss_01>("Boss_01");
            var joints = Enumerable.Range(0, 2).Select(i =>
            {
                var arm = Obj("Arm_" + i, boss.gameObject, typeof(Animator), typeof(Boss_01RootJointRotate), typeof(Boss_01JointCtl));
                arm.GetComponent<Boss_01RootJointRotate>().Set("InitAngle", i * 180f).Set("RotationTime", 5f);
                var root = Obj("Joints_" + i, arm);
                var segs = Enumerable.Range(0, 4).Select(k =>
                {
                    var seg = Obj(k < 3 ? "Joint_" + i + "_" + k : "Hand_" + i, root, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Boss_01Joint));
                    seg.layer = Layers.Enemy;
                    seg.transform.localPosition = new Vector3(0.4f + 0.3f * k, 0f, 0f);
                    return seg.GetComponent<Boss_01Joint>().Set("col", seg.GetComponent<BoxCollider2D>());
                }).ToArray();
                var ctl = arm.GetComponent<Boss_01JointCtl>().Set("boss", boss).Set("child", root);
                return new JointInfo { jointRoot = root, anim = arm.GetComponent<Animator>(), jointCtl = ctl, handJoint = segs[3] };
            }).ToArray();
            return boss.Set("jointList", joints).gameObject;
        }

        // Orbiting parts (8, or 6 in world 3), each given one of the controllers.
        static GameObject Boss02() => Root<Boss_02>("Boss_02").Set("childPrefab", Part<Boss_02Child>("Boss_02Child"))
            .Set("controllers", Enumerable.Range(0, 8).Select(i => new RuntimeAnimatorController { name = "Boss_02Child_" + i }).ToArray()).gameObject;

        // The body sprite (MAIN) and its spinning ring (CHILD); drops timer plates.
        static GameObject Boss03()
        {
            var boss = Root<Boss_03>("Boss_03");
            var main = Anim("Main"); var child = Anim("Child");
            main.transform.SetParent(boss.transform, false); child.transform.SetParent(boss.transform, false);
            var plate = Engine.BuildAsset(() => BossCommon.Body<BossStageEnemyBase, BoxCollider2D>("gm12TimerPlate", null, 1).gameObject);
            return boss.Set("animators", new[] { main, child }).Set("sprites", boss.GetComponentsInChildren<SpriteRenderer>(true)).Set("gm12TimerPlatePrefab", plate).gameObject;
        }
    }
}
