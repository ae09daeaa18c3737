/*
 * Drives a boss explosion's scatter of smoke and ball effects. Start instantiates one smoke per
 * smokeStartTime entry and one ball per ballStartTime entry, all inactive at this object's
 * position, and installs an activation routine for each group. Update runs those routines on
 * unpaused frames; each routine switches an object on when its start time is reached and clears
 * itself once its group is done. pasue passes pause changes to every spawned object, and OnDestroy
 * removes them.
 */
using UnityEngine;

public class BossExplodeScatterManager : MonoBehaviour {

    [Header("Smoke")]
    [SerializeField]
    private RuntimeAnimatorController[] smokeAnimeController;
    [SerializeField]
    private float[] smokeStartTime;
    [SerializeField]
    private Vector3[] smokeTargetPos;
    [SerializeField]
    private BossExplodeScatterSmoke smokePrefab;
    private BossExplodeScatterSmoke[] smoke;
    private float smokeTimer;
    private UnityEngine.Events.UnityAction smokeUpdateFunc;
    

    [Header("Ball")]
    [SerializeField]
    private RuntimeAnimatorController[] ballAnimeController;
    [SerializeField]
    private float[] ballStartTime;
    [SerializeField]
    private BossExplodeScatterBall ballPrefab;
    private BossExplodeScatterBall[] ball;
    private float ballTimer;
    private UnityEngine.Events.UnityAction ballUpdateFunc;

    private GameSystem.GameState oldGameSatate;
    
    // Use this for initialization
    void Start ()
    {
        oldGameSatate = GameSystem.instance.GetGameStatus();

        createSmoke();
        smokeUpdateFunc = updateSmokeActiveOn;

        createBall();
        ballUpdateFunc = updateBallActiveOn;
	}

    private void createSmoke()
    {
        int length = smokeStartTime.Length;
        smoke = new BossExplodeScatterSmoke[length];
        for (int i = 0; i < length; i++)
        {
            BossExplodeScatterSmoke newSmoke = Instantiate(smokePrefab);
            // Targets and controllers are reused cyclically through modulo, so there can be fewer
            // of them than start times; with 2 targets, smokes 0, 2 and 4 use target 0.
            newSmoke.setup(smokeTargetPos[i%smokeTargetPos.Length], smokeAnimeController[i%smokeAnimeController.Length]);
            newSmoke.transform.position = transform.position;
            newSmoke.gameObject.SetActive(false);
            smoke[i] = newSmoke;
        }
    }

    private void createBall()
    {
        int length = ballStartTime.Length;
        ball = new BossExplodeScatterBall[length];
        
        float degToRad = Mathf.PI / 180.0f;
        for (int i = 0; i < length; i++)
        {
            BossExplodeScatterBall newBall = Instantiate(ballPrefab);
            
            Vector3 pos = Vector3.zero;
            // Balls sit on a circle of radius 7.5 at 45-degree steps: index 2 gives 90 degrees, or
            // (0, 7.5); index 9 wraps to 45 degrees, about (5.30, 5.30).
            float angle = (float)(45 * (i % 8));
            pos.x = 7.5f * Mathf.Cos(degToRad * angle);
            pos.y = 7.5f * Mathf.Sin(degToRad * angle);
            newBall.setup(pos, ballAnimeController[i%ballAnimeController.Length]);
            newBall.transform.position = transform.position;
            newBall.gameObject.SetActive(false);
            ball[i] = newBall;
        }
    }

    private void OnDestroy()
    {
        //破棄
        if(smoke != null)
        {
            for (int i = 0; i < smoke.Length; i++)
            {
                if (smoke[i] != null)
                {
                    // The spawned objects were instantiated without a parent, so they are not
                    // destroyed with this object and must be removed here.
                    Destroy(smoke[i].gameObject);
                }
            }
            smoke = null;
        }
        //破棄
        if (ball != null)
        {
            for (int i = 0; i < ball.Length; i++)
            {
                if (ball[i] != null)
                {
                    Destroy(ball[i].gameObject);
                }
            }
            ball = null;
        }
    }

    // Update is called once per frame
    void Update() {
        if(pasue())
        {
            return;
        }

        if (smokeUpdateFunc != null)
        {
            smokeUpdateFunc();
        }
        if(ballUpdateFunc != null)
        {
            ballUpdateFunc();
        }
	}

    private void updateSmokeActiveOn()
    {
        //調整
        smokeTimer += Time.deltaTime;

        bool isEnd = true;
        // Any smoke that is still inactive keeps the routine running; the group finishes on the
        // first frame that finds every smoke already active, one frame after the last one switches
        // on.
        for (int i = 0; i < smoke.Length; i++)
        {
            if(!smoke[i].gameObject.activeSelf)
            {
                isEnd = false;
                if (smokeTimer >=smokeStartTime[i])
                {
                    smoke[i].gameObject.SetActive(true);
                }
            }
        }

        if(isEnd)
        {
            smokeTimer = 0f;
            smokeUpdateFunc = null;
        }
    }

    private void updateBallActiveOn()
    {
        //調整
        float oldBallTimer = ballTimer;
        ballTimer += Time.deltaTime;

        bool isEnd = true;
        for (int i = 0; i < ball.Length; i++)
        {
            // Each ball fires on the one frame whose timer step crosses its start time. With a
            // start of 0.5 and the timer going from 0.48 to 0.51, it activates; on the next frame
            // oldBallTimer 0.51 exceeds 0.5, so the ball is no longer counted. The <= lets a start
            // time of 0 fire on the first frame.
            if (oldBallTimer <= ballStartTime[i])
            {
                isEnd = false;
                if (ballTimer >= ballStartTime[i])
                {
                    ball[i].gameObject.SetActive(true);
                }
            }
        }

        if (isEnd)
        {
            ballTimer = 0f;
            ballUpdateFunc = null;
        }
    }

    private bool pasue()
    {
        bool isPaused = false;
        GameSystem.GameState state = GameSystem.instance.GetGameStatus();
        if (oldGameSatate != state)
        {
            bool isPause = false;
            // On any state change, children are paused if the previous state was not PAUSE and
            // resumed if it was. This needs smoke and ball to exist, which Start provides before
            // the first Update.
            if (oldGameSatate != GameSystem.GameState.PAUSE)
            {
                isPause = true;
            }

            for (int i = 0; i < smoke.Length; i++)
            {
                smoke[i].setPause(isPause);
            }
            for (int i = 0; i < ball.Length; i++)
            {
                ball[i].setPause(isPause);
            }
        }
        if (state == GameSystem.GameState.PAUSE)
        {
            isPaused = true;
        }
        oldGameSatate = state;
        return (isPaused);
    }
}
