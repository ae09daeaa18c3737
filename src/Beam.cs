/*
 * Shows a beam effect anchored to another transform. setup records the anchor, an offset and the
 * current game state, then hides the object; playBeam places the beam and shows it. endBeam plays
 * each animator's End state, and Update hides the object once that clip finishes. Every Update
 * first calls pause, which freezes the animators while the game is paused and skips the end check.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
    [SerializeField]
    private BeamType type;
    
    [SerializeField]
    private Animator[] anim;
    
    private Vector2 baseDistance = Vector2.zero;
    private Transform baseTransform;

    private GameSystem.GameState oldState;

    private int step;
    private bool isEnd;

    public BeamType Type
    {
        get
        {
            return (type);
        }
    }

    /// <summary>
    /// The transform parameter is the anchor and hides the component's own transform, so
    /// this.transform is used for the beam itself. Must run before playBeam, which reads
    /// baseTransform.
    /// </summary>
    public void setup(Transform transform, Vector2 distance)
    {
        //スケール反映させる
        this.transform.localScale = Vector3.one;
        //Z座標反映させる
        Vector3 pos = this.transform.position;
        pos.z = -1f;
        this.transform.position = pos;

        baseTransform = transform;
        
        baseDistance = distance;

        oldState = GameSystem.instance.GetGameStatus();

        gameObject.SetActive(false);
    }

    public void playBeam()
    {
        Vector3 pos;
        // The offset is subtracted: an anchor at (3, 2) with distance (1, -1) puts the beam at (2,
        // 3), keeping its own z of -1.
        pos = new Vector3(baseTransform.position.x - baseDistance.x, baseTransform.position.y - baseDistance.y, this.transform.position.z);
        transform.position = pos;
        
        resetEnd();
        gameObject.SetActive(true);
    }

    public void endBeam()
    {
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i].Play("End");
        }
        resetEnd();
        isEnd = true;
    }

    void Update()
    {
        if (pause())
        {
            return;
        }

        if(isEnd)
        {
            updateEnd();
        }
    }

    private void updateEnd()
    {
        switch (step)
        {
            case 0:
                // Waits one frame so the End state requested by Play is in effect before its
                // normalized time is read.
                step++;
                break;
            case 1:
                // Completion is judged from the first animator alone; a normalizedTime of 1 means
                // one full pass of the End clip.
                if(anim[0].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    gameObject.SetActive(false);
                    resetEnd();
                }
                break;
        }
    }

    private void resetEnd()
    {
        step = 0;
        isEnd = false;
    }

    protected bool pause()
    {
        bool isPause = false;
        GameSystem.GameState state = GameSystem.instance.GetGameStatus();
        if (state != oldState)
        {
            if (state == GameSystem.GameState.PAUSE)
            {
                setAnimatorSpeed(0f);
            }
            else if (oldState == GameSystem.GameState.PAUSE)
            {
                setAnimatorSpeed(1f);
            }
        }
        if (state == GameSystem.GameState.PAUSE)
        {
            isPause = true;
        }
        oldState = state;
        return (isPause);
    }

    private void setAnimatorSpeed(float speed)
    {
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i].speed = speed;
        }
    }

    public enum BeamType
    {

        Minimam,
        Freez,
        Slow,

    }
}
