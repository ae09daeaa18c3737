/*
 * A coroutine yield that waits while an Animator layer stays in the state it had at construction
 * and that state's normalized time is below 1.
 */
using UnityEngine;

public class WaitForAnimation : CustomYieldInstruction {

    private Animator m_animator;
    private int m_lastStateHash;

    private int m_layerNo;

    public WaitForAnimation(Animator animator, int layerNo): base(){
        this.Init(animator, layerNo, animator.GetCurrentAnimatorStateInfo(layerNo).fullPathHash);
    }

    private void Init(Animator animator, int layerNo, int hash){
        this.m_layerNo = layerNo;
        this.m_animator = animator;
        m_lastStateHash = hash;
    }

    public override bool keepWaiting {
        get {
            AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(m_layerNo);
            // A transition to another state also ends the wait, not only reaching the end of the
            // clip.
            return (info.fullPathHash == m_lastStateHash && info.normalizedTime < 1.0f);
        }
    }
}
