/*
 * Groups the references for one boss joint (its root object, animator and scripts) and reports
 * breakage through its controller.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
/// <summary> W2BOSS時のジョイント情報格納クラス </summary>
public class JointInfo
{
	// 管理しているジョイントの親
	public GameObject jointRoot;
	// ジョイント本体のアニメーション(CM用)
	public Animator anim;
	// Boss_01JointCtlのスクリプト格納
	public Boss_01JointCtl jointCtl;
	// 手のスクリプト格納
	public Boss_01Joint handJoint;

    /// <summary>
    /// Reads jointCtl on every access, so jointCtl must be assigned first.
    /// </summary>
    public bool IsBroken
    {
        get
        {
            return jointCtl.IsBrokenJoint;
        }
    }
}
