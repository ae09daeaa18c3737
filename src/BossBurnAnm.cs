/*
 * Each time the object is enabled, replays its animator with Play(0), waits until WaitForAnimation
 * on layer 0 stops reporting keepWaiting, then deactivates itself so it can be reused by enabling
 * it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BossBurnAnm:MonoBehaviour {

    private Animator chkAnm;

    void Awake()
    {
        chkAnm = GetComponent<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(WaitAnimation());
    }
    
    IEnumerator WaitAnimation()
    {
        chkAnm.Play(0);
        WaitForAnimation wait = new WaitForAnimation(chkAnm, 0);
        yield return new WaitWhile(() => wait.keepWaiting);
        gameObject.SetActive(false);
    }
}
