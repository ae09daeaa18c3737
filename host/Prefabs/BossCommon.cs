// What every boss prefab shares: the BossStageEnemyBase fields (flash material, move curve, bullet, hit effect,
// part index), the HP gauge, the death-burning effect with its explosion scatter, and a beam.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class BossCommon
    {
        const string Dir = "Prefabs/Main/Enemy/Boss/";
        static GameObject Asset(Func<GameObject> build) => Engine.BuildAsset(build);

        /// <summary>Registers a boss prefab (or part) under Prefabs/Main/Enemy/Boss/name.</summary>
        public static void Register(string name, Func<GameObject> build) => Prefab(Dir + name, build);

        /// <summary>A boss body or part on layer Enemy: sprite, animator (animators[0]), collider C and component T,
        /// with the BossStageEnemyBase fields set. Extra animators follow the first.</summary>
        public static T Body<T, C>(string name, GameObject parent, int index, params Animator[] more) where T : BossStageEnemyBase where C : Collider2D
        {
            var go = Obj(name, parent, typeof(SpriteRenderer), typeof(Animator), typeof(C), typeof(T));
            go.layer = Layers.Enemy;
            var b = go.GetComponent<T>();
            b.Set("sprites", go.GetComponentsInChildren<SpriteRenderer>(true)).Set("animators", new[] { go.GetComponent<Animator>() }.Concat(more).ToArray())
             .Set("curve", Curve(0f, 0f, 1f, 1f)).Set("flashMaterial", Flash).Set("bulletPrefab", StagePrefabs.EBullet())
             .Set("ballHitPrefab", Hit).Set("bossStageEnemyIndex", index);
            return b;
        }

        static Material s_flash;
        static Material Flash => s_flash ??= Engine.BuildAsset(() => new Material((Shader)null) { name = "BossFlash" });

        static GameObject s_hit;
        /// <summary>The ball-hit effect (states hit_0..hit_9 on its Animator), a pooled one-shot that switches itself off.</summary>
        static GameObject Hit => s_hit ??= Asset(() => Obj("BossHit", (Transform)null, typeof(SpriteRenderer), typeof(Animator), typeof(BossBurnAnm)));

        static GameObject s_gauge;
        /// <summary>The HP gauge put under the UI root (BossHPGauge: fillAmount of its Image).</summary>
        public static BossHPGauge Gauge => (s_gauge ??= Asset(() =>
        {
            var g = Ui("BossHPGauge", null, typeof(BossHPGauge));
            g.GetComponent<BossHPGauge>().Set("imgGauge", Ui("Gauge", g, typeof(Image)).GetComponent<Image>().Set("type", Image.Type.Filled));
            return g;
        })).GetComponent<BossHPGauge>();

        static GameObject s_burning;
        /// <summary>The death fire (BossBurning) with its explosion scatter of smoke puffs and 8 balls.</summary>
        public static GameObject Burning => s_burning ??= Asset(() =>
        {
            var smoke = Obj("ScatterSmoke", (Transform)null, typeof(BossExplodeScatterSmoke));
            var puffs = Enumerable.Range(0, 3).Select(i => Obj("Puff" + i, smoke, typeof(SpriteRenderer), typeof(Animator))).ToArray();
            smoke.GetComponent<BossExplodeScatterSmoke>().Set("curve", Curve(0f, 0f, 1f, 1f)).Set("smokeObj", puffs).Set("smokeAnim", puffs);
            var ball = Obj("ScatterBall", (Transform)null, typeof(SpriteRenderer), typeof(Animator), typeof(BossExplodeScatterBall));
            ball.GetComponent<BossExplodeScatterBall>().Set("ballAnim", ball);
            var ctrl = new[] { new RuntimeAnimatorController { name = "scatter" } };
            var scatter = Obj("BossExplodeScatter", (Transform)null, typeof(BossExplodeScatterManager));
            scatter.GetComponent<BossExplodeScatterManager>().Set("smokeAnimeController", ctrl).Set("smokeStartTime", new[] { 0f, 0.2f, 0.4f })
                .Set("smokeTargetPos", new[] { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, -1, 0) }).Set("smokePrefab", smoke)
                .Set("ballAnimeController", ctrl).Set("ballStartTime", Enumerable.Repeat(0.1f, 8).ToArray()).Set("ballPrefab", ball);
            var burning = Obj("BossBurning", (Transform)null, typeof(BossBurning));
            burning.GetComponent<BossBurning>().Set("explodeScatterPrefab", scatter);
            return burning;
        });

        /// <summary>A burn effect for a boss part (shown where the part dies).</summary>
        public static GameObject SmallBurn(string name) => Asset(() => Obj(name, (Transform)null, typeof(SpriteRenderer), typeof(Animator), typeof(BossBurnAnm)));

        /// <summary>A beam (Beam: type, animators of its lasers) on layer LaserGun.</summary>
        public static GameObject Beam(string name, Beam.BeamType type) => Asset(() =>
        {
            var go = Obj(name, (Transform)null, typeof(Beam));
            var laser = Obj("Laser", go, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
            laser.GetComponent<BoxCollider2D>().isTrigger = true;
            go.layer = laser.layer = Layers.LaserGun;
            go.GetComponent<Beam>().Set("type", type).Set("anim", new[] { laser });
            return go;
        });
    }
}
