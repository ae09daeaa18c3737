// Scene "ADV" (the story, loaded additively): AdvManager with AdvLoad, AdvTalk (message window), the
// AdvCharactorManager with its pool of portraits, AdvMirror, the log and the backgrounds.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class AdvScene
    {
        /// <summary>
        /// Registers two prefabs by resource path, each with a builder delegate; Build later
        /// fetches the AdvLog one back with Load, so both path strings must stay equal.
        /// </summary>
        public static void Register()
        {
            // The mirror's inner object is built with no parent and only an Animator.
            Prefab("Texture/ADV/Mirror/MirrorInObj_00", () => Obj("MirrorInObj_00", (Transform)null, typeof(Animator)));
            Prefab("Prefabs/ADV/AdvLog", () =>
            {
                // The entry's Msg and Name texts are children of the entry itself and fill the
                // talkMsg and talkName fields, the same field names AdvTalk uses.
                var log = Ui("AdvLog", null, typeof(AdvLogMessage));
                log.GetComponent<AdvLogMessage>().Set("talkMsg", Ui("Msg", log, typeof(Text))).Set("talkName", Ui("Name", log, typeof(Text)));
                return log;
            });
        }

        /// <summary>
        /// AdvLoad and AdvCharactorManager sit on the same root object as AdvManager, which is why
        /// root is passed later for both advLoad and charaManager.
        /// </summary>
        public static void Build()
        {
            var root = Obj("AdvManager", (Transform)null, typeof(AdvManager), typeof(AdvLoad), typeof(AdvCharactorManager));
            // Local helper for bg, subBg and title: a root child with a SpriteRenderer,
            // deactivated at once, returning the renderer.
            SpriteRenderer Hidden(string n)
            {
                var go = Obj(n, root, typeof(SpriteRenderer));
                go.SetActive(false);
                return go.GetComponent<SpriteRenderer>();
            }
            var canvas = Ui("AdvCanvas", root);
            var talk = Ui("AdvTalk", canvas, typeof(AdvTalk));
            var window = Ui("TalkWindow", talk, typeof(Image));
            talk.GetComponent<AdvTalk>().Set("talkName", Ui("TalkName", talk, typeof(Text))).Set("talkMsgWindow", window)
                .Set("talkMsg", Ui("TalkMsg", window, typeof(Text))).Set("keyWait", Ui("KeyWait", window, typeof(Image)));
            // The window, with its message text and key-wait icon under it, starts hidden, while
            // the name text is a sibling of the window and stays active.
            window.SetActive(false);

            // Two portrait slots make up the whole pool given to AdvCharactorManager as
            // charaBuffer.
            var charas = new AdvCharactor[2];
            for (int i = 0; i < charas.Length; i++)
            {
                var c = Obj("Chara" + i, root, typeof(AdvCharactor));
                // Each slot's z is its index, so Chara0 and Chara1 sit at depths 0 and 1.
                c.transform.localPosition = new Vector3(0, 0, i);
                var body = Obj("Body", c, typeof(SpriteRenderer));
                var eye = Obj("Eye", body, typeof(SpriteRenderer));
                var mouth = Obj("Mouth", body, typeof(SpriteRenderer));
                // Eye and Mouth are children of Body, so moving Body carries them; the three
                // Transform fields point at the same three objects.
                charas[i] = c.GetComponent<AdvCharactor>().Set("body", body).Set("eye", eye).Set("mouth", mouth)
                    .Set("bodyTransform", body.transform).Set("eyeTransform", eye.transform).Set("mouthTransform", mouth.transform);
                c.SetActive(false);
            }
            var mirror = Obj("AdvMirror", root, typeof(AdvMirror));
            mirror.GetComponent<AdvMirror>().Set("mirrorMain", Obj("MirrorMain", mirror, typeof(SpriteRenderer)))
                .Set("mirrorStar", Obj("MirrorStar", mirror, typeof(SpriteRenderer))).Set("mirrorInObjParent", Obj("MirrorIn", mirror).transform);
            root.GetComponent<AdvCharactorManager>().Set("charaBuffer", charas);
            root.GetComponent<AdvManager>().Set("advLoad", root).Set("advTalk", talk).Set("charaManager", root).Set("advMirror", mirror)
                .Set("logPrefab", Load("Prefabs/ADV/AdvLog")).Set("logParent", Ui("AdvLog", canvas).transform)
                .Set("bg", Hidden("Bg")).Set("subBg", Hidden("SubBg")).Set("title", Hidden("Title"));
        }
    }
}
