using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class AdvManager : MonoBehaviour {

	public static List<AdvClass.AdvCommand> CmdList { get { return null; } } // TODO fill

	public static bool setup(UnityAction endCb, int stageId, int areaId) { return false; } // TODO fill
	public static bool check() { return false; } // TODO fill

	public static void addCmmand(AdvClass.AdvCommand cmd) {} // TODO fill
	public static void addMessage(AdvClass.AdvMessage msg) {} // TODO fill
	public static void addMirrorAnim(AdvClass.AdvMirrorInAniamation anim) {} // TODO fill
	public static void addCharaInfo(AdvClass.AdvCharactorInfo info) {} // TODO fill

	public static void setCmdNextAndLock(bool flgNext, bool flgLock) {} // TODO fill
	public static float getTalkTime() { return 0.0f; } // TODO fill
	public static void setTalkTime(float time) {} // TODO fill
	public static void setTapSkip(bool flg) {} // TODO fill
}
