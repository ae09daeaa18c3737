// Scene "Main" (the game): the table loaders, the managers, the game flow objects (GameSystemInit -> GameInit ->
// GameUpdate -> GameResult/GameDead -> GameTerm), the HUD and menus, the camera with the player rig, the field.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class MainScene
    {
        /// <summary>
        /// Objects are made in this order: tables, GameSystem with its managers, EventSystem, the
        /// HUD canvas, the player rig, the flow objects, then Majo and, in debug builds, the debug
        /// objects.
        /// </summary>
        public static void Build()
        {
            // Each of these three tables gets its own object named after its type, while the six
            // below share a single object named Tables.
            foreach (var t in new[] { typeof(ConfigTable), typeof(StageDataTable), typeof(BlockInfoTable) })
                Obj(t.Name, (Transform)null, t);
            Obj("Tables", (Transform)null, typeof(GMActTable), typeof(StageObjectLayoutTable), typeof(GimmicDataTable),
                typeof(MajoDataTable), typeof(BossTable), typeof(EnemyDataTable));
            // GameSystem holds all these managers; the gimmick and item managers then get their
            // prefab lists from StagePrefabs.
            var sys = Obj("GameSystem", (Transform)null, typeof(GameSystem), typeof(StartFallList), typeof(GimmicMgr),
                typeof(ItemMgr), typeof(MajoMgr), typeof(PCBulletAndBallMgr), typeof(InputEx));
            sys.GetComponent<GimmicMgr>().Set("prefabList", StagePrefabs.Gimmicks());
            sys.GetComponent<ItemMgr>().Set("itemPrefabList", StagePrefabs.Items());
            Obj("EventSystem", (Transform)null, typeof(EventSystem));

            // HUD and menus (the touch panel is built before the player, which reads it each frame)
            var canvas = Ui("Canvas", null, typeof(UICameraHub), typeof(MiddleBanner));
            var panel = Ui("TouchPanel", canvas, typeof(Image), typeof(GameTouchPanel));
            // Each HUD element is a canvas child holding the component and a child Text; Score,
            // for example, gets a ScoreText child assigned to txtScore.
            var score = Hud<Score>("Score", canvas, "txtScore");
            var worldNo = Hud<WorldNo>("WorldNo", canvas, "txtWorldNo");
            var time = Hud<TimeUI>("Time", canvas, "txtTime");
            // The lives display also gets a Chara image and is handed to StageUIMgr as playerNum.
            var lives = Hud<PlayerNum>("PlayerNum", canvas, "txtNum").Set("imgChara", Ui("Chara", canvas, typeof(Image)));
            canvas.AddComponent<StageUIMgr>().Set("playerNum", lives);
            // The stage banner and the result panel start hidden; the banner is later given to
            // GameInit as gameStartDispStageId.
            var banner = Hud<GameStartDispStageID>("StageID", canvas, "txtStage");
            banner.gameObject.SetActive(false);
            // The result panel puts its time text in a field named txtTime, while its lives text,
            // ResultLives, is a canvas child rather than a child of Result.
            var result = Hud<StageResultManager>("Result", canvas, "txtTime").Set("txtPlayerNum", Ui("ResultLives", canvas, typeof(Text)));
            result.gameObject.SetActive(false);
            var itemBar = ItemBarUi(canvas);
            var combo = ComboUi(canvas);
            var flipperButton = FlipperButtonUi(canvas);
            // The pause menu receives the flipper button object so its option menu can hold it as
            // fripper_obj.
            var pause = PauseUi(canvas, flipperButton.gameObject);
            var cont = ContinueUi(canvas);

            // the field and the player rig
            var rig = PlayerRig.Build();

            // game flow
            var update = Obj("GameUpdate", (Transform)null, typeof(GameUpdate), typeof(StageTimer));
            // StageTimer shares the GameUpdate object, so the same update object is passed as
            // gameUpdateObj, as stageTimerObj and as GameResult's timerObj.
            update.GetComponent<StageTimer>().Set("timeUICmp", time);
            var enemyMgr = Obj("EnemyMgr", (Transform)null, typeof(GameEnemyMgr));
            enemyMgr.GetComponent<GameEnemyMgr>().Set("enemyPrefabList", StagePrefabs.Enemies());
            var init = Obj("GameInit", (Transform)null, typeof(GameInit));
            var resultFlow = Obj("GameResult", (Transform)null, typeof(GameResult));
            var term = Obj("GameTerm", (Transform)null, typeof(GameTerm));
            var dead = Obj("GameDead", (Transform)null, typeof(GameDead));
            // All six flow objects start inactive; GameSystemInit, created afterward and left
            // active, holds the reference to GameInit.
            foreach (var go in new[] { update, enemyMgr, init, resultFlow, term, dead }) go.SetActive(false);

            // srBG is looked up by the child name StageBG under the rig's bgParent; if that name
            // changes in PlayerRig, Find returns null and reading gameObject throws.
            init.GetComponent<GameInit>().Set("gameUpdateObj", update).Set("stageTimerObj", update).Set("enemyMgrObj", enemyMgr)
                .Set("gameStartDispStageId", banner).Set("bgParentObj", rig.bgParent).Set("srBG", rig.bgParent.transform.Find("StageBG").gameObject)
                .Set("worldNoUIObj", worldNo.gameObject).Set("playerNumObj", lives.gameObject).Set("itemBarObj", itemBar)
                .Set("blockPrefabList", StagePrefabs.Blocks()).Set("flipperButton", flipperButton);
            // GameUpdate holds all three exits (term, result, dead) together with the enemy
            // manager, the HUD objects and the pause menu.
            update.GetComponent<GameUpdate>().Set("gameTermObj", term).Set("gameResultObj", resultFlow).Set("gameDeadObj", dead)
                .Set("ballPrefab", StagePrefabs.Ball()).Set("stageTimerObj", update).Set("scoreUIObj", score.gameObject)
                .Set("comboUIObj", combo).Set("gameEnemyMgrObj", enemyMgr).Set("flipperButton", flipperButton).Set("PauseMenuObj", pause);
            resultFlow.GetComponent<GameResult>().Set("gameTermObj", term).Set("resultObj", result.gameObject).Set("timerObj", update)
                .Set("ballLandingObj", rig.landing).Set("flipperButton", flipperButton);
            // GameTerm points back at GameInit, closing the loop so a new stage can start.
            term.GetComponent<GameTerm>().Set("gameInitObj", init);
            // GameDead gets the continue screen built by ContinueUi.
            dead.GetComponent<GameDead>().Set("gameTermObj", term).Set("continueEffect", cont);
            var sysInit = Obj("GameSystemInit", (Transform)null, typeof(GameSystemInit));
            sysInit.GetComponent<GameSystemInit>().Set("gameInitObj", init).Set("itemBarObj", itemBar);
            Obj("Majo", (Transform)null, typeof(SpriteRenderer), typeof(Majo));
            // Debug objects come last because they need the canvas, the banner and the GimmicMgr
            // built above.
            if (GameHost.DebugBuild) DebugObjects.InMain(canvas, banner.gameObject, sys.GetComponent<GimmicMgr>());
        }

        /// <summary>
        /// T is added with AddComponent, and its text field is filled with a child named after the
        /// element plus "Text".
        /// </summary>
        static T Hud<T>(string name, GameObject canvas, string textField) where T : Component
        {
            var go = Ui(name, canvas);
            var c = go.AddComponent<T>();
            c.Set(textField, Ui(name + "Text", go, typeof(Text)));
            return c;
        }

        /// <summary>
        /// Nine icon images are created in a single array and the meter is a child of the bar.
        /// </summary>
        static GameObject ItemBarUi(GameObject canvas)
        {
            var bar = Ui("ItemBar", canvas, typeof(Image), typeof(ItemBar));
            var icons = new Image[9];
            for (int i = 0; i < icons.Length; i++) icons[i] = Ui("Icon" + i, bar, typeof(Image)).GetComponent<Image>();
            // A Filled image type is what lets the meter show only part of its sprite through
            // fillAmount.
            bar.GetComponent<ItemBar>().Set("imgMeter", Ui("Meter", bar, typeof(Image)).GetComponent<Image>().Set("type", Image.Type.Filled)).Set("imgItemBar", bar).Set("imgIcon", icons);
            return bar;
        }

        /// <summary>
        /// Two digit images for the hit count and six for the score, each fed from a ten-sprite
        /// list; the combo stays shown for 2 seconds.
        /// </summary>
        static GameObject ComboUi(GameObject canvas)
        {
            var root = Ui("ComboUI", canvas, typeof(ComboUI));
            var shown = Ui("Combo", root);
            // Digit images are children of Combo, not of the ComboUI root, and are named Hit0,
            // Hit1 and ComboScore0 to ComboScore5.
            Image[] Digits(string n, int count)
            {
                var list = new Image[count];
                for (int i = 0; i < count; i++) list[i] = Ui(n + i, shown, typeof(Image)).GetComponent<Image>();
                return list;
            }
            root.GetComponent<ComboUI>().Set("comboUIObj", shown).Set("hitTexList", Sprites("combo_hit", 10))
                .Set("scoreTexList", Sprites("combo_score", 10)).Set("hitFigureSRList", Digits("Hit", 2))
                .Set("scoreFigureSRList", Digits("ComboScore", 6)).Set("dispTimeSec", 2f);
            return root;
        }

        /// <summary>
        /// FlipperButton must be added before PressTrigger is wired, because PressTrigger takes its
        /// down and up methods.
        /// </summary>
        static FlipperButton FlipperButtonUi(GameObject canvas)
        {
            var main = Ui("FlipperMain", canvas, typeof(FlipperMain));
            var go = Ui("FlipperButton", main, typeof(Image), typeof(Button), typeof(PressTrigger));
            go.transform.localPosition = new Vector3(250f, 0f, 0f); // layout type A: right
            var fb = go.AddComponent<FlipperButton>();
            go.GetComponent<PressTrigger>().Set(fb.flipperButtonDown, fb.flipperButtonUp);
            fb.Set("btFlipperImage", go).Set("onSprite", Sprite("flipper_bt_on")).Set("offSprite", Sprite("flipper_bt_off")).Set("button", go);
            // FlipperMain keeps the button object directly in buttonMain.
            main.GetComponent<FlipperMain>().buttonMain = go;
            return fb;
        }

        /// <summary>
        /// The pause button is a canvas child outside PauseMenu, and the option panel is a child of
        /// the menu.
        /// </summary>
        static GameObject PauseUi(GameObject canvas, GameObject flipperButton)
        {
            var menuObj = Ui("PauseMenu", canvas, typeof(PauseMenu));
            var menu = menuObj.GetComponent<PauseMenu>();
            Button("PauseButton", canvas, menu.clickPause);
            var option = Ui("Option", menuObj, typeof(PauseOptionMenu));
            var opt = option.GetComponent<PauseOptionMenu>();
            // The slider listener drops the new value and calls the handler with no argument.
            Slider Volume(string n, Action changed)
            {
                var s = Ui(n, option, typeof(Slider)).GetComponent<Slider>();
                s.onValueChanged.AddListener(v => changed());
                return s;
            }
            opt.Set("fripper_obj", flipperButton).Set("volumeBgm", Volume("BgmVolume", opt.changeBgmSlider))
               .Set("volumeSe", Volume("SeVolume", opt.changeSeSlider));
            Button("TypeA", option, opt.pushTypeA);
            Button("TypeB", option, opt.pushTypeB);
            // Close and open switch the option object's active state directly rather than through
            // a component method.
            Button("OptionClose", option, () => option.SetActive(false));
            Button("OptionOpen", menuObj, () => option.SetActive(true));
            var count = Ui("TimeCount", menuObj, typeof(Image));
            // Three countdown sprites are used, and timeCnt and timerCntRect come from the same
            // TimeCount object.
            menu.Set("btContinue", Button("Continue", menuObj, menu.clickContinue)).Set("btGiveUp", Button("GiveUp", menuObj, menu.clickGiveUp))
                .Set("OptionMain", option).Set("timeCntSprites", Sprites("pause_count", 3)).Set("timeCnt", count)
                .Set("timerCntRect", count.transform).Set("middleBanner", canvas.GetComponent<MiddleBanner>());
            return menuObj;
        }

        static GameContinueEffect ContinueUi(GameObject canvas)
        {
            var effect = Ui("ContinueEffect", canvas, typeof(GameContinueEffect)).GetComponent<GameContinueEffect>();
            var window = Ui("ContinueWindow", effect.gameObject, typeof(Image));
            Ui("Continue", window, typeof(Image));
            // Yes and No get the same scale animation as the character select button, and each
            // Action is wrapped in a UnityAction for the click event.
            foreach (var (n, act) in new (string, Action)[] { ("Yes", effect.setYesPush), ("No", effect.setNoPush) })
            {
                var b = Ui(n, window, typeof(Image), typeof(ScaleAnimationButton));
                var sab = b.GetComponent<ScaleAnimationButton>().Set("buttonImage", b).Set("normalColor", Color.white).Set("disableColor", Color.gray)
                    .Set("downCurve", Curve(0f, 1f, 0.1f, 0.9f)).Set("upCurve", Curve(0f, 0.9f, 0.1f, 1f));
                sab.Get<Button.ButtonClickedEvent>("onClick").AddListener(new UnityEngine.Events.UnityAction(act));
            }
            var majoria = Ui("Majoria", effect.gameObject, typeof(Image));
            effect.continueObj = window;
            effect.majoriaObj = majoria;
            effect.NoVideoAdPopup = Ui("NoVideoAdPopup", effect.gameObject, typeof(Image)).GetComponent<Image>();
            effect.NoVideoAdPopupMessage = Ui("NoVideoAdMessage", effect.NoVideoAdPopup.gameObject, typeof(Text)).GetComponent<Text>();
            // The window and Majoria start hidden, while the no-ad popup is left active here.
            window.SetActive(false);
            majoria.SetActive(false);
            return effect;
        }
    }
}
