/*
 * Shows a sprite and restarts its animation after a delay given to Setup: Start hides the sprite
 * and stops playback, and Update waits until the delay has passed since Setup.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class BossBang : MonoBehaviour
{

    private Animator anm;
    private SpriteRenderer sr;
    private float beginTime;
    private float delay;
    private int state;

    // Use this for initialization
    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        anm = GetComponent<Animator>();
    }
    void Start()
    {
        sr.enabled = false;
        anm.StopPlayback();

    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            float elapsed = Time.time - beginTime;
            if (elapsed >= delay)
            {
                sr.enabled = true;
				// Turning the Animator off and on restarts it from its default state, so the
				// animation begins as the sprite appears.
				anm.enabled = false;
				anm.enabled = true;
                state = 1;
            }
        }
    }

    public void Setup(float sec)
    {
        beginTime = Time.time;
        delay = sec;
        state = 0;
    }
}
