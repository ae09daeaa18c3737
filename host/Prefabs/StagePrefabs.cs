// Stage prefabs: backgrounds, blocks, gimmicks, items, enemies (with their shot and beam), the ball and its
// afterimage, the flipper's cannon. Each holds what the game's code looks up; art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class StagePrefabs
    {
        static GameObject Asset(Func<GameObject> build) => Engine.BuildAsset(build);
        static GameObject New(string name, GameObject parent, params Type[] components) => Obj(name, parent, components);
        /// <summary>
        /// Deactivates and returns the same object, so a child can be built and hidden in one
        /// expression.
        /// </summary>
        static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }
        /// <summary>
        /// Passing true includes inactive descendants, so hidden children and sub-colliders get the
        /// layer too. A child added after the call keeps its own layer.
        /// </summary>
        static void Layer(GameObject go, int layer) { foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer; }

        // An effect that plays its animation once and goes (BlockBrokenEfc).
        static GameObject Efc(string name) => Asset(() =>
        {
            var go = New(name, null, typeof(SpriteRenderer), typeof(Animator), typeof(BlockBrokenEfc));
            // The effect's anim is assigned directly to the Animator on the same object.
            go.GetComponent<BlockBrokenEfc>().anim = go.GetComponent<Animator>();
            return go;
        });

        /// <summary>The paths the game loads for stage play: the backgrounds (GameInit.LoadBG).</summary>
        public static void Register()
        {
            for (int i = 1; i <= 7; i++)
            {
                // D2 pads to two digits, so i from 1 to 7 yields BG_01 to BG_07.
                string name = $"BG_{i:D2}";
                // name is declared inside the loop, so each builder captures its own value rather
                // than the last.
                Prefab("Prefabs/Main/BG/" + name, () =>
                {
                    var bg = New(name, null, typeof(SpriteRenderer));
                    bg.tag = "StageBG";
                    bg.GetComponent<SpriteRenderer>().sprite = Sprite(name);
                    return bg;
                });
            }
        }

        /// <summary>GameInit.blockPrefabList by Table_BlockInfo row: normal, eternal (switch 0), high HP, big.</summary>
        public static GameObject[] Blocks()
        {
            // last, broken and fear are built once per Blocks call, and all four block types share
            // them.
            var last = Asset(() => New("BlockLastEfc", null, typeof(SpriteRenderer), typeof(Animator)));
            var broken = Efc("BlockBrokenEfc");
            var fear = Asset(() => New("Hit2Fear", null, typeof(SpriteRenderer), typeof(Hit2Fear)));
            GameObject MakeBlock(int id, string name, float h, PENETRATION_TYPE.Type penet) => Asset(() =>
            {
                var go = New(name, null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BlockColCtrl), typeof(PenetObj), typeof(Block));
                go.layer = Layers.Block;
                // Width is fixed at 0.16. Heights of 0.08 give a 2:1 block, while BlockBig's 0.16
                // makes it square.
                go.GetComponent<BoxCollider2D>().size = new Vector2(0.16f, h);
                go.GetComponent<PenetObj>().Set("type", penet);
                // broken is both the single broken effect and the only entry of
                // blockBrokenEfcPrefabList.
                go.GetComponent<Block>().Set("blockLastEfcPrefab", last).Set("blockBrokenEfcPrefab", broken).Set("blockBrokenEfcPrefabList", new[] { broken })
                    .Set("hit2FearPrefab", fear).Set("spNormal", Sprite(name)).Set("spNormal1", Sprite(name + "_1"))
                    .Set("spLoopList", Sprites(name + "_loop", 4)).Set("spHitList", Sprites(name + "_hit", 3)).Set("blockTypeID", id);
                // Only id 1, BlockEternal, gets a BlockSwitch with four appear sprites.
                if (id == 1) go.AddComponent<BlockSwitch>().Set("sprAppearList", Sprites(name + "_appear", 4));
                return go;
            });
            // Array position is the table row, so the ids passed to MakeBlock must equal their
            // index.
            return new[] { MakeBlock(0, "BlockNormal", 0.08f, PENETRATION_TYPE.Type.NORMAL), MakeBlock(1, "BlockEternal", 0.08f, PENETRATION_TYPE.Type.SUPER),
                MakeBlock(2, "BlockHighHP", 0.08f, PENETRATION_TYPE.Type.NORMAL), MakeBlock(3, "BlockBig", 0.16f, PENETRATION_TYPE.Type.NORMAL) };
        }

        /// <summary>GimmicMgr.prefabList by gimmick table id: -, Bumper, GMAccelPanel, StopWatch, GMSwitch, GMTreasure (violet).</summary>
        public static GameObject[] Gimmicks()
        {
            // fill adds the gimmick's components and returns its GMBase for the id and fall flag.
            // Layer runs after fill so children made inside fill get Gimmick too.
            GameObject Gm(int id, string name, Func<GameObject, GMBase> fill) => Asset(() =>
            {
                var go = New(name, null);
                go.tag = "Gimmic";
                fill(go).Set("gimmickId", id).Set("flgStartFall", true);
                Layer(go, Layers.Gimmick);
                return go;
            });
            var hitEfc = Efc("GMTreVioletHitEfc");
            // Index 0 is null, so each gimmick's id equals its array position.
            return new[] { null,
                Gm(1, "Bumper", go =>
                {
                    go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); go.AddComponent<CircleCollider2D>();
                    var pop = Hidden(New("PopEffect", go, typeof(SpriteRenderer), typeof(Animator)));
                    // Both keys match the empty state name. Below normalized time 1 only the first
                    // applies, so the effect is on; at 1 or later both apply in order, and the
                    // second turns it off.
                    ClipKeys.Add(pop, ("", 0f, true), ("", 1f, false));
                    return go.AddComponent<Bumper>().Set("anim", go).Set("popEffect", pop);
                }),
                Gm(2, "GMAccelPanel", go =>
                {
                    go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); go.AddComponent<BoxCollider2D>().isTrigger = true;
                    // The renderer comes on as Start begins and goes off once End reaches
                    // normalized time 1.
                    ClipKeys.Add(go, ("Start", 0f, true), ("End", 1f, false));
                    return go.AddComponent<GMAccelPanel>().Set("sprites", go).Set("boxCol", go).Set("anim", go);
                }),
                Gm(3, "StopWatch", go =>
                {
                    go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); go.AddComponent<BoxCollider2D>();
                    var burn = Hidden(New("Burn", go, typeof(SpriteRenderer), typeof(Animator), typeof(GMBurn)));
                    return go.AddComponent<StopWatch>().Set("burnSCR", burn).Set("boxCol", go).Set("anim", go);
                }),
                Gm(4, "GMSwitch", go => { go.AddComponent<SpriteRenderer>(); go.AddComponent<BoxCollider2D>(); return go.AddComponent<GMSwitch>(); }),
                Gm(5, "GMTreasure", go =>
                {
                    go.AddComponent<SpriteRenderer>(); go.AddComponent<GMActScr>();
                    // Appear, Main and Burn are all built inactive.
                    var appear = Hidden(New("Appear", go, typeof(SpriteRenderer), typeof(Animator), typeof(AnmEndCtrl)));
                    var main = Hidden(New("Main", go, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(GMTreViolet)));
                    var burn = Hidden(New("Burn", go, typeof(SpriteRenderer), typeof(Animator), typeof(GMBurn)));
                    main.GetComponent<GMTreViolet>().Set("hitEfcPrefab", hitEfc).Set("anim", main);
                    return go.AddComponent<GMTreasure>().Set("appearSCR", appear).Set("mainObj", main).Set("disappearSCR", burn).Set("actSCR", go);
                }) };
        }

        /// <summary>ItemMgr.itemPrefabList by ItemType.Type (0 empty). Falls at a constant speed from the Start force.</summary>
        public static GameObject[] Items()
        {
            var none = Flipper.FlipperState.None;
            // Flipper effect by item type index, nine entries. Indexes 1, 2, 6 and 7 carry a
            // state; the rest are None.
            var efc = new[] { none, Flipper.FlipperState.Wide, Flipper.FlipperState.Hyper, none, none, none, Flipper.FlipperState.Wide, Flipper.FlipperState.Special_Shot, none };
            // Index 0 stays null, so item prefabs line up with ItemType.Type values.
            return Enumerable.Range(0, efc.Length).Select(i => i == 0 ? null : Asset(() =>
            {
                var type = (ItemType.Type)i;
                var go = New("Item_" + type, null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Item));
                go.layer = Layers.Item;
                go.tag = "Item";
                go.GetComponent<SpriteRenderer>().sprite = Sprite("item_" + type);
                go.GetComponent<Rigidbody2D>().gravityScale = 0f;
                // isEfcTime is true only where efc[i] is not None, which is indexes 1, 2, 6 and 7.
                // With gravityScale 0 above, velocityY -120 is the only pull downward.
                go.GetComponent<Item>().Set("velocityY", -120f).Set("type", type).Set("flipperEfc", efc[i]).Set("isEfcTime", efc[i] != none);
                return go;
            })).ToArray();
        }

        /// <summary>GameEnemyMgr.enemyPrefabList by Enemy.EnemyType: one prefab (the type comes from the master data).</summary>
        public static GameObject[] Enemies()
        {
            var shot = EBullet();
            // One shot and one Freez beam serve every enemy.
            var beam = BossCommon.Beam("Beam", Beam.BeamType.Freez);
            var enemy = Asset(() =>
            {
                var go = New("Enemy", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Enemy));
                go.layer = Layers.Enemy;
                go.GetComponent<Enemy>().Set("effect", New("Effect", go, typeof(EnemyEffect))).Set("eBulltPrefab", shot).Set("eBeamPrefab", beam);
                return go;
            });
            // Repeats the same prefab reference, so every EnemyType index up to Count resolves to
            // one asset.
            return Enumerable.Repeat(enemy, (int)Enemy.EnemyType.Count).ToArray();
        }

        /// <summary>
        /// Caches the shot, so the enemy list and every boss Body get the same EBullet asset.
        /// </summary>
        static GameObject s_ebullet;
        /// <summary>The enemy (and boss) shot.</summary>
        public static GameObject EBullet() => s_ebullet ??= Asset(() =>
        {
            var go = New("EBullet", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(BallColCtrl), typeof(EBullet));
            // Layer runs after BurnCol is made, so that child collider is on EBullet as well.
            var burn = New("BurnCol", go, typeof(CircleCollider2D));
            Layer(go, Layers.EBullet);
            BallFields(go.GetComponent<EBullet>(), go, "eball").Set("burnCircleCol", burn).Set("EballImageAfter", Sprite("eball_after"));
            return go;
        });

        // The BallBase fields shared by the ball and the enemy shot; the afterimage is a prefab of its own.
        static T BallFields<T>(T b, GameObject go, string art) where T : BallBase
        {
            // Asset is called on each BallFields call, once for the ball and once for the shot.
            var after = Asset(() =>
            {
                var ai = New("BallAfterImage", null, typeof(BallAfterImage));
                // Five hidden slots; the same array fills both spriteRenderers and ball_Animator.
                var parts = Enumerable.Range(0, 5).Select(i => Hidden(New("AfterImage" + i, ai, typeof(SpriteRenderer), typeof(Animator)))).ToArray();
                ai.GetComponent<BallAfterImage>().Set("spriteRenderers", parts).Set("ball_Animator", parts).Set("ballImageAfterNormalList", Sprites("ball_after_main", 5))
                    .Set("ballImageAfterMultiList", Sprites("ball_after_multi", 5)).Set("EballImageAfterList", Sprites("eball_after", 5));
                return ai;
            });
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // Both the ball and the shot get a 0.08 by 0.08 box.
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.08f, 0.08f);
            go.GetComponent<SpriteRenderer>().sprite = Sprite(art);
            return b.Set("afterImagePrefab", after).Set("afterImageSprite", Sprite(art + "_after")).Set("spriteRendere", go).Set("col2d", go).Set("rb2d", go)
                .Set("m_animList", new List<Animator> { go.GetComponent<Animator>() });
        }

        /// <summary>The ball prefab (GamePlayer.ballPrefab, GameUpdate.ballPrefab; Item's multi-ball clones it).</summary>
        public static GameObject Ball() => Asset(() => MakeBall("Ball"));

        /// <summary>The ball in the current mode (the scene's main ball, or the prefab).</summary>
        public static GameObject MakeBall(string name)
        {
            // Ball() wraps this in Asset for the prefab; calling MakeBall directly builds an
            // object without that wrapper.
            var go = New(name, null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator),
                typeof(ColHitControl), typeof(BallPenetration), typeof(BallColCtrl), typeof(Ball));
            go.tag = "Ball";
            var sub = New("BallSubMultiHit", go, typeof(BoxCollider2D));
            // The sub-collider is a trigger; its BallSubMultiHit is added only after the trigger
            // flag is set.
            sub.GetComponent<BoxCollider2D>().isTrigger = true;
            sub.AddComponent<BallSubMultiHit>();
            // Runs after the sub object exists, so BallSubMultiHit shares the Ball layer.
            Layer(go, Layers.Ball);
            BallFields(go.GetComponent<Ball>(), go, "ball").Set("ballImage", Sprites("ball", 2)).Set("ballFlipperImage", Sprites("ball_flipper", 2))
                .Set("ballImageAfterNormal", Sprite("ball_after_main")).Set("ballImageAfterMulti", Sprite("ball_after_multi"));
            return go;
        }

        /// <summary>The flipper's cannon under parent, in the current mode; bullets by character id.</summary>
        public static GameObject Cannon(Transform parent)
        {
            // One bullet prefab per character id, 0 and 1, stored at that index of
            // bulletPrefabList.
            GameObject MakeBullet(int chara) => Asset(() =>
            {
                var go = New("PCBullet" + chara, null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Bullet));
                go.layer = Layers.CannonBullet;
                go.tag = "Bullet";
                go.GetComponent<Rigidbody2D>().gravityScale = 0f;
                go.GetComponent<Bullet>().Set("sprRnd", go).Set("rb", go);
                return go;
            });
            // A shot aimed deg degrees off straight up at base speed 6. afterAnmIdx reuses the
            // character id.
            PCShotData Shot(float deg, int chara) => new PCShotData { bulletSpeedDegZ = deg, bulletBaseSpeed = new Vector3(0f, 6f, 0f), afterAnmIdx = chara, sprite = Sprite("pc_bullet_" + chara) };
            var go = Obj("Cannon", parent, typeof(SpriteRenderer), typeof(Cannon));
            // Each list is a pair angled +5 and -5 degrees, matching the two fire points at x -0.1
            // and 0.1. shotDataList serves character 0 and shotData01List character 1.
            go.GetComponent<Cannon>().Set("bulletPrefabList", new[] { MakeBullet(0), MakeBullet(1) }).Set("afterImagePrefabList", new[] { Efc("PCBulletAfterImage") })
                .Set("firePosList", new[] { new Vector3(-0.1f, 0.2f, 0f), new Vector3(0.1f, 0.2f, 0f) })
                .Set("shotDataList", new[] { Shot(5f, 0), Shot(-5f, 0) }).Set("shotData01List", new[] { Shot(5f, 1), Shot(-5f, 1) }).Set("sprRendCannon", go);
            return go;
        }
    }
}
