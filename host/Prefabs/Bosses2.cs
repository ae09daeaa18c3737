// Bosses 04 to 07 and their parts: twins and bits, satellites, bubbles, the pop effect, beams, after-image shadows.
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class Bosses2
    {
        static GameObject s_burn;
        /// <summary>
        /// Built on first use and cached in s_burn, so Boss_04_Sub_1, every Boss_05_Sub_i and
        /// Boss_07_Sub_0 all share one burn asset.
        /// </summary>
        static GameObject Burn => s_burn ??= BossCommon.SmallBurn("BossPartBurn");

        /// <summary>A boss body: its gauge and death fire.</summary>
        static T Boss<T>(string name, string burning = "deadBarningPrefab") where T : BossStageEnemyBase
            => BossCommon.Body<T, CircleCollider2D>(name, null, 0).Set(burning, BossCommon.Burning).Set("bossHpGauge", BossCommon.Gauge);

        /// <summary>A part (table row 1) with its own collider in col.</summary>
        static T Part<T, C>(string name) where T : BossStageEnemyBase where C : Collider2D
        {
            // Body already put collider C on this object, so col below points at the part's own
            // GameObject.
            var p = BossCommon.Body<T, C>(name, null, 1);
            return p.Set("col", p.gameObject);
        }

        static GameObject Child(string name, GameObject parent, bool active, params System.Type[] c)
        {
            // The active flag is set after building, so AtkEffect and EndEffect, made with active
            // false, sit hidden in their prefabs.
            var go = Obj(name, parent, c);
            go.SetActive(active);
            return go;
        }

        public static void Register()
        {
            // Boss_04 gets the same Burning asset twice: as its main fire through Boss's burning
            // parameter, and as its sub fire set afterwards.
            BossCommon.Register("Boss_04", () => Boss<Boss_04>("Boss_04", "deadBarningMainPrefab").Set("deadBarningSubPrefab", BossCommon.Burning).gameObject);
            // The twin's setup re-reads the table: row 0, the body's HP.
            BossCommon.Register("Boss_04_Sub_0", () => BossCommon.Body<Boss_04Child_0, CircleCollider2D>("Boss_04_Sub_0", null, 0).gameObject);
            // This twin dies with the shared part burn rather than the boss-sized Burning fire.
            BossCommon.Register("Boss_04_Sub_1", () => Part<Boss_04Child_1, PolygonCollider2D>("Boss_04_Sub_1").Set("deadBarningPrefab", Burn).gameObject);

            BossCommon.Register("Boss_05", () => Boss<Boss_05>("Boss_05").gameObject);
            BossCommon.Register("Boss_05_Beam", () => BossCommon.Beam("Boss_05_Beam", Beam.BeamType.Minimam));
            // The corners of a 0.6 by 0.6 square centred on the part. colWaitPoint below halves
            // each corner, so (-0.3, 0.3) becomes (-0.15, 0.15).
            var square = new[] { new Vector2(-0.3f, -0.3f), new Vector2(-0.3f, 0.3f), new Vector2(0.3f, 0.3f), new Vector2(0.3f, -0.3f) };
            for (int i = 0; i < 4; i++)
            {
                // A per-iteration copy. If the builder runs after the loop, a captured i would
                // read 4 in every prefab; index keeps 0 to 3.
                int index = i;
                BossCommon.Register("Boss_05_Sub_" + i, () => Part<Boss_05Child, PolygonCollider2D>("Boss_05_Sub_" + index).Set("burnPrefab", Burn)
                    .Set("colPopPoint", square).Set("colWaitPoint", square.Select(v => v * 0.5f).ToArray()).Set("index", index).gameObject);
            }

            BossCommon.Register("Boss_06", () => Boss<Boss_06>("Boss_06").gameObject);
            BossCommon.Register("Boss_06_Beam", () => BossCommon.Beam("Boss_06_Beam", Beam.BeamType.Freez));
            BossCommon.Register("Boss_06_Sub", () =>
            {
                // A CustomEaisingSet made at build time whose easingList holds one curve,
                // Curve(0f, 0f, 1f, 1f), at index 0.
                var ease = ScriptableObject.CreateInstance<CustomEaisingSet>();
                ease.easingList.Add(Curve(0f, 0f, 1f, 1f));
                return Part<Boss_06Child, CircleCollider2D>("Boss_06_Sub").Set("customEasingSet", ease).gameObject;
            });
            BossCommon.Register("Boss_06_Effect", () =>
            {
                var fx = Obj("Boss_06_Effect", (Transform)null, typeof(SpriteRenderer), typeof(Animator), typeof(Boss_06Effect));
                var back = Obj("Back", fx, typeof(SpriteRenderer), typeof(Animator));
                // back is handed over twice: once as m_anim_back through Set, and once assigned
                // directly to the public backObj.
                fx.GetComponent<Boss_06Effect>().Set("m_anim", fx).Set("m_anim_back", back).backObj = back;
                return fx;
            });

            BossCommon.Register("Boss_07", () =>
            {
                var b = Boss<Boss_07>("Boss_07");
                var pillar = Obj("Pillar", b.gameObject, typeof(SpriteRenderer), typeof(Animator));
                // Eight colours whose green rises by 0.1 per index: i = 0 gives 0.3, and i = 7
                // gives 1.0.
                var colors = Enumerable.Range(0, 8).Select(i => new Color(0.2f, 0.3f + 0.1f * i, 1f, 1f)).ToArray();
                // This replaces the one-animator array Body set with two entries: the body's
                // Animator, then the pillar's.
                return b.Set("animators", new[] { b.GetComponent<Animator>(), pillar.GetComponent<Animator>() })
                    .Set("atkEffectObj", Child("AtkEffect", b.gameObject, false, typeof(SpriteRenderer), typeof(Animator)))
                    .Set("childMat", new Material((Shader)null) { name = "Boss_07Child" }).Set("childMatColorList", colors)
                    .Set("childShadowMat", new Material((Shader)null) { name = "Boss_07Shadow" }).gameObject;
            });
            BossCommon.Register("Boss_Beam_Kame", () => BossCommon.Beam("Boss_Beam_Kame", Beam.BeamType.Slow));
            BossCommon.Register("Boss_07_Sub_0", () =>
            {
                var c = Part<Boss_07Child, PolygonCollider2D>("Boss_07_Sub_0");
                var shadow = Obj("Shadow", c.gameObject, typeof(Boss_07ChildShadowManager));
                var image = c.GetComponent<SpriteRenderer>();
                // Three shadows, each with its renderer off at build time, pointing back through
                // paretntImage at the part's own SpriteRenderer.
                shadow.GetComponent<Boss_07ChildShadowManager>().Set("shadows", Enumerable.Range(0, 3).Select(i =>
                {
                    var s = Obj("Shadow" + i, shadow, typeof(SpriteRenderer), typeof(Boss_07ChildShadow));
                    s.GetComponent<SpriteRenderer>().enabled = false;
                    return s.GetComponent<Boss_07ChildShadow>().Set("shadow", s).Set("paretntImage", image);
                }).ToArray());
                return c.Set("shadow", shadow).Set("burnPrefab", Burn).Set("endEffectObj", Child("EndEffect", c.gameObject, false, typeof(SpriteRenderer), typeof(Animator))).gameObject;
            });
        }
    }
}
