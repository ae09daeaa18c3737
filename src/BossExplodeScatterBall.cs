/*
 * Moves a ball's animated part in a straight line to a target over 0.65 seconds and then hides the
 * ball. setup sets the target and animator and starts the move, which Update runs each frame
 * unless the ball is paused.
 */
using UnityEngine;

public class BossExplodeScatterBall : MonoBehaviour {

    [SerializeField]
    private Animator ballAnim;

    private float timer;

    private UnityEngine.Events.UnityAction updateBallFunc;

    private bool isPause;

    private Vector3 targetPos = Vector3.zero;
    private Vector3 startPos = Vector3.zero;

    private float time = 0.65f;

    public void setup(Vector3 targetPos, RuntimeAnimatorController anim)
    {
        this.targetPos = targetPos;
         ballAnim.runtimeAnimatorController = anim;
        updateBallFunc = updateMoveBall;
    }

    void Update ()
    {
        if(isPause)
        {
            return;
        }

        if(updateBallFunc != null)
        {
            updateBallFunc();
        }
    }

    private void updateMoveBall()
    {
        timer += Time.deltaTime;
        // The time fraction reaches 1 at 0.65 seconds, so at 0.325 seconds the ball is halfway.
        // Lerp clamps the fraction, so the last frame lands exactly on the target.
        ballAnim.transform.localPosition = Vector3.Lerp(startPos, targetPos, (timer) / time);
        if (timer >= time)
        {
            timer = 0;
            updateBallFunc = null;
            gameObject.SetActive(false);
        }
    }

    public void setPause(bool isPause)
    {
        this.isPause = isPause;
        // Pausing also freezes the animation by setting the animator speed to 0.
        float speed = 0;
        if(!this.isPause)
        {
            speed = 1f;
        }
        ballAnim.speed = speed;
    }
}
