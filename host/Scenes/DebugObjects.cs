// The development build's debug objects (host --debug). Title: the story launcher (AdvDebug) and the sound test
// with a debug screen. Main: the stage select (grid, keys Z X C V B), the FPS count on a debug screen, the debug flags,
// Operation's panel.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class DebugObjects
    {
        public static void InTitle()
        {
            Obj("AdvDebug", (Transform)null, typeof(AdvDebug));
            var test = Obj("DbgSoundTest", (Transform)null, typeof(DebugScreen), typeof(DbgSoundTest));
            test.GetComponent<DbgSoundTest>().prefab = Engine.BuildAsset(() => Obj("SoundTestObj", (Transform)null, typeof(SpriteRenderer)));
        }

        public static void InMain(GameObject canvas, GameObject banner, GimmicMgr gimmicks)
        {
            Obj("DebugInfo", (Transform)null, typeof(DebugInfo), typeof(FPSCount), typeof(DebugScreen));
            var select = Obj("DbgStageSelect", (Transform)null, typeof(DbgStageSelect)).GetComponent<DbgStageSelect>();
            select.bossBurnObj = BossCommon.Burning;
            select.dispWorldIdObj = banner;
            select.Set("switchPrefab", gimmicks.GetPrefab(4))
                .Set("potBonusPrefab", Engine.BuildAsset(() => Obj("PotBonus", (Transform)null, typeof(SpriteRenderer), typeof(Animator))));

            var op = Ui("Operation", canvas).AddComponent<Operation>();
            GameObject Label(string name, GameObject parent)
            {
                var go = Ui(name, parent);
                Ui("text", go, typeof(Text));
                return go;
            }
            op.onoff = true;
            op.operation = Label("OperationPanel", op.gameObject);
            op.speedtype = Label("SpeedType", op.operation);
            op.arrowtype = Label("ArrowType", op.operation);
            Ui("SpeedAdd", op.speedtype, typeof(Image), typeof(PressTrigger)).GetComponent<PressTrigger>().Set(op.ButtonSpeedAddSet, op.ButtonSpeedAddOff);
            Ui("SpeedSub", op.speedtype, typeof(Image), typeof(PressTrigger)).GetComponent<PressTrigger>().Set(op.ButtonSpeedSubSet, op.ButtonSpeedSubOff);
        }
    }
}
