// Scene "Main", the world part: the main camera with the player rig ("Player": GamePlayer, Combo; its flipper and
// character) and the ball landing marker, the main ball, the field's walls and bottom line, the background parent.
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class PlayerRig
    {
        /// <summary>
        /// Returns the two objects MainScene wires into the flow: the background parent and the
        /// landing marker.
        /// </summary>
        public static (GameObject bgParent, GameObject landing) Build()
        {
            // The MainCamera tag makes this the camera that Camera.main returns; with an
            // orthographic size of 5 the view is 10 units tall, enough for the 8.96-unit field.
            var cam = Obj("Main Camera", (Transform)null, typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.GetComponent<Camera>().orthographicSize = 5f;

            // At local (0, -3.4, 10) under a camera at (0, 0, -10), the marker lands at world (0,
            // -3.4, 0), level with the player and with LandingLine.
            var landing = Obj("BallLanding", cam, typeof(BallLanding));
            landing.transform.localPosition = new Vector3(0, -3.4f, 10);
            landing.GetComponent<BallLanding>().Set("spriteRendere", Obj("LandingImage", landing, typeof(SpriteRenderer)));

            // Player is a child of the camera, so it moves with it and sits on the Player layer.
            var player = Obj("Player", cam, typeof(BoxCollider2D), typeof(GamePlayer), typeof(Combo));
            player.layer = Layers.Player;
            player.transform.localPosition = new Vector3(0, -3.4f, 10);
            player.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.6f);

            var chara = Obj("Character", player, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(PlayerCharacter));
            // The character hangs 0.45 units below the player, with its own 0.5 x 0.5 collider.
            chara.transform.localPosition = new Vector3(0, -0.45f, 0);
            chara.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            chara.GetComponent<PlayerCharacter>().Set("collider", chara).Set("spriteRendere", chara)
                .Set("freezAnim", Obj("Freez", chara, typeof(Animator))).Set("charaEfc", Obj("CharaEfc", chara, typeof(Animator)));

            var flipper = Flipper(player, chara);
            // The main ball is placed at world y 1.5, above the player.
            var ball = StagePrefabs.MakeBall("Ball");
            ball.transform.position = new Vector3(0, 1.5f, 0);
            player.GetComponent<GamePlayer>().Set("flipper", flipper).Set("playerCharacter", chara)
                .Set("mainBall", ball).Set("ballPrefab", StagePrefabs.Ball());

            // the field: 6.272 x 8.96 world units around the origin (SpritePosition)
            void Wall(string name, float x, float y, float w, float h, int layer, params System.Type[] comps)
            {
                // A wall given no component list gets its BoxCollider2D from the ?? below, while
                // one that lists BoxCollider2D already has it, so none gets two.
                var go = Obj(name, (Transform)null, comps);
                go.layer = layer;
                go.transform.position = new Vector3(x, y, 0);
                (go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>()).size = new Vector2(w, h);
            }
            // Inner edges are worked out as 3.236 - 0.1 = 3.136, which is half of 6.272, so the
            // walls frame the field width exactly.
            Wall("WallLeft", -3.236f, 0, 0.2f, 9f, Layers.Wall);
            Wall("WallRight", 3.236f, 0, 0.2f, 9f, Layers.Wall);
            // At 4.58 with a height of 0.2 the inner edge is 4.48, half of 8.96; BottomKill
            // mirrors it at -4.58.
            Wall("WallUp", 0, 4.58f, 6.6f, 0.2f, Layers.Wall);
            Wall("BottomKill", 0, -4.58f, 6.6f, 0.2f, Layers.Wall, typeof(BoxCollider2D), typeof(BottomKill));
            // BGWall lies below the field at -5.2 on layer 0, wider than the field at 8 units.
            Wall("BGWall", 0, -5.2f, 8f, 0.2f, 0, typeof(BoxCollider2D), typeof(BGWall));
            Wall("LandingLine", 0, -3.4f, 6.6f, 0.02f, Layers.BallLanding);    // the landing marker's ray stops here
            // GameObject.Find looks the line up by name, so this name must stay unique; as a
            // trigger it does not block bodies.
            GameObject.Find("LandingLine").GetComponent<BoxCollider2D>().isTrigger = true;
            var mw = Obj("MovingWall", (Transform)null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MovingWall)).GetComponent<MovingWall>();
            // The moving wall runs from x -2 to 2 at y 3.6, and its timing tuple sets five phase
            // lengths.
            mw.gameObject.layer = Layers.Wall;
            (mw.startPos, mw.endPos, mw.wallSize) = (new Vector3(-2f, 3.6f, 0), new Vector3(2f, 3.6f, 0), new Vector2(0.64f, 0.16f));
            (mw.gamestart_time, mw.start_end_time, mw.moveend_time, mw.end_start_time, mw.movestart_time) = (60, 120, 60, 120, 60); // frames

            // MainScene finds StageBG by this exact name.
            var bgParent = Obj("BGParent", (Transform)null);
            Obj("StageBG", bgParent, typeof(SpriteRenderer));
            return (bgParent, landing);
        }

        /// <summary>The flipper: left and right halves ("Left"/"Right"), their colliders, the floor, the single
        /// (small) and cannon forms, the change effect and the cannon; the character is chara_object.</summary>
        static GameObject Flipper(GameObject player, GameObject chara)
        {
            // Every part built below sits on the Player layer, at an x offset local to its parent.
            var go = Obj("Flipper", player, typeof(Flipper));
            var f = go.GetComponent<Flipper>();
            GameObject Part(string name, GameObject parent, float x, params System.Type[] comps)
            {
                var p = Obj(name, parent, comps);
                p.layer = Layers.Player;
                p.transform.localPosition = new Vector3(x, 0, 0);
                return p;
            }
            // The halves sit 0.4 left and right of the flipper's center.
            var left = Part("Left", go, -0.4f);
            var right = Part("Right", go, 0.4f);
            f.Set("leftFlipperSpriteRenderer", Part("LeftImage", left, 0, typeof(SpriteRenderer)))
             .Set("rightFlipperSpriteRenderer", Part("RightImage", right, 0, typeof(SpriteRenderer)))
             .Set("leftFripperCol", Part("FlipperLeft", left, 0, typeof(BoxCollider2D)))
             .Set("rightFripperCol", Part("FlipperRight", right, 0, typeof(BoxCollider2D)))
             .Set("flipperCenterCol", Part("FlipperCenter", go, 0, typeof(BoxCollider2D)))
             .Set("singleFlipperSpriteRenderer", Part("FlipperSingle", go, 0, typeof(SpriteRenderer), typeof(BoxCollider2D)))
             .Set("flipperSingleCol", go.transform.Find("FlipperSingle").gameObject)
             .Set("superShotFlipperSpriteRenderer", Part("FlipperCannon", go, 0, typeof(SpriteRenderer), typeof(BoxCollider2D)))
             .Set("flipperCannonCol", go.transform.Find("FlipperCannon").gameObject)
             .Set("flipperChgEfc", Part("FlipperChgEfc", go, 0, typeof(Animator), typeof(FlipperChgEfc)))
             .Set("cannonSCR", StagePrefabs.Cannon(go.transform))
             .Set("chara_object", chara);
            // The change effect's anim field points at its own object.
            go.transform.Find("FlipperChgEfc").GetComponent<FlipperChgEfc>().Set("anim", go.transform.Find("FlipperChgEfc").gameObject);

            // the open animation: 10 frames (normal) or 9 (wide, hyper, special hyper), each with its collider angle
            void Mode(string prefix, int frames)
            {
                var angles = new float[frames];
                var pos = new Vector3[frames];
                var size = new Vector2[frames];
                // The angle spreads evenly from -20 to 30 degrees: with 10 frames the step is
                // 50/9, about 5.56, and i = 9 gives 30; frames must be at least 2.
                for (int i = 0; i < frames; i++) { angles[i] = -20f + 50f * i / (frames - 1); pos[i] = new Vector3(0, -0.05f, 0); size[i] = new Vector2(0.4f, 0.1f); }
                // Sprite fields keep the prefix (leftNormal), while collider fields use Camel
                // (normalColAngle; SpHyper becomes spHyperColAngle).
                f.Set("left" + prefix, Sprites("flipper_l_" + prefix, frames)).Set("right" + prefix, Sprites("flipper_r_" + prefix, frames))
                 .Set(Camel(prefix) + "ColAngle", angles).Set(Camel(prefix) + "CenterPos", pos).Set(Camel(prefix) + "CenterCol", size);
            }
            Mode("Normal", 10); Mode("Hyper", 9); Mode("Wide", 9); Mode("SpHyper", 9);
            // The cannon has two sprites but only one offset and one collider size.
            f.Set("smallSingle", Sprites("flipper_small", 1)).Set("smallSingleOffset", new[] { Vector2.zero })
             .Set("smallSingleColSize", new[] { new Vector2(0.4f, 0.1f) })
             .Set("cannonSingleSpriteList", Sprites("flipper_cannon", 2)).Set("cannonSingleOffset", new[] { Vector2.zero })
             .Set("cannonSingleColSize", new[] { new Vector2(0.4f, 0.2f) });
            return go;
        }

        /// <summary>
        /// Only the first character is lowered, so an empty string would throw.
        /// </summary>
        static string Camel(string s) => char.ToLower(s[0]) + s.Substring(1);
    }
}
