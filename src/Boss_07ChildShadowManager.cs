/*
 * Shows and hides a chain of shadow copies one at a time. setup hands each shadow its material and
 * records the game state. startShowShadow and startHideShadow install a routine that Update runs
 * on unpaused frames, showing or fading out the next shadow every 0.2 seconds until none is left.
 * endShowShadow ends all shadows at once.
 */
using UnityEngine;

public class Boss_07ChildShadowManager : MonoBehaviour
{
    [SerializeField]
    private Boss_07ChildShadow[] shadows;
    private UnityEngine.Events.UnityAction updateFunc;
    private float time = 0.2f;
    private float timer;
    private GameSystem.GameState oldState;

    public void setup(Material[] mat)
    {
        // With fewer materials than shadows nothing is set up, including oldState.
        if (mat.Length < shadows.Length)
        {
            return;
        }
        oldState = GameSystem.instance.GetGameStatus();
        for (int i = 0; i < shadows.Length; i++)
        {
            shadows[i].setup(mat[i]);
        }
    }

    void Update()
    {
        if (pause())
        {
            return;
        }
        if (updateFunc != null)
        {
            updateFunc();
        }
    }
    
    private void updateShow()
    {
        timer += Time.deltaTime;
        //表示開始
        if (timer > time)
        {
            bool isShown = false;
            for (int i = 0; i < shadows.Length; i++)
            {
                // Only the first inactive shadow is shown in each interval; once all are active
                // the routine clears itself, and the timer resets only after a shadow has been
                // shown.
                if (!shadows[i].IsActive)
                {
                    shadows[i].show(time);
                    isShown = true;
                    break;
                }
            }
            if (!isShown)
            {
                updateFunc = null;
            }
            else
            {
                timer = 0f;
            }
        }
    }

    private void updateHide()
    {
        timer += Time.deltaTime;
        //フェードアウト開始
        if (timer > time)
        {
            bool isHidden = false;
            for (int i = 0; i < shadows.Length; i++)
            {
                if (shadows[i].IsActive)
                {
                    shadows[i].hide(time);
                    isHidden = true;
                    break;
                }
            }
            if (!isHidden)
            {
                updateFunc = null;
            }
            else
            {
                timer = 0f;
            }
        }
    }

    public void startShowShadow()
    {
        updateFunc = updateShow;
        timer = 0;
    }

    public void startHideShadow()
    {
        updateFunc = updateHide;
        // Starting the timer at time means the first hide comes on the very next frame, since the
        // timer then exceeds 0.2, while showing waits a full 0.2 seconds.
        timer = time;
    }

    public void endShowShadow()
    {
        for (int i = 0; i < shadows.Length; i++)
        {
            shadows[i].end();
        }
        updateFunc = null;
        timer = 0;
    }

    private bool pause()
    {
        bool isPause = false;
        GameSystem.GameState state = GameSystem.instance.GetGameStatus();
        if (state != oldState)
        {
            // Shadows are paused on entering PAUSE and resumed on leaving it; other state changes
            // leave them untouched.
            if (state == GameSystem.GameState.PAUSE)
            {
                for (int i = 0; i < shadows.Length; i++)
                {
                    shadows[i].setPause(true);
                }
            }
            else if (oldState == GameSystem.GameState.PAUSE)
            {
                for (int i = 0; i < shadows.Length; i++)
                {
                    shadows[i].setPause(false);
                }
            }
        }
        if (state == GameSystem.GameState.PAUSE)
        {
            isPause = true;
        }
        oldState = state;
        return (isPause);
    }
}
