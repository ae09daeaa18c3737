/*
 * Animates one smoke trail along a curved path. setup assigns the animator controller, shows only
 * the first sprite and samples the path. Update then runs one of three phases through
 * updateSmokeFunc unless paused. The start phase switches on one more sprite every 0.026 seconds,
 * the loop phase moves any sprite whose renderer has turned off to the next path point, and the
 * end phase waits for every renderer to turn off before stopping.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossExplodeScatterSmoke : MonoBehaviour {

    [SerializeField]
    private AnimationCurve curve;
    [SerializeField]
    private SpriteRenderer[] smokeObj;
    [SerializeField]
    private Animator[] smokeAnim;

    private List<Vector3> posList;

    private float timer;

    private int posIndex;
    private int activeOnIndexEnd;

    private UnityEngine.Events.UnityAction updateSmokeFunc;

    private bool isPause;

    public void setup(Vector3 targetPos,RuntimeAnimatorController anim)
    {
        for (int i = 0; i < smokeAnim.Length; i++)
        {
            smokeAnim[i].runtimeAnimatorController = anim;
        }

        smokeObj[0].gameObject.SetActive(true);
        for (int i = 1; i < smokeObj.Length; i++)
        {
            smokeObj[i].gameObject.SetActive(false);
        }
        posList = new List<Vector3>();
        // Fifteen samples with rate i/15, so x runs linearly from 0 to 14/15 of targetPos.x while
        // y is targetPos.y scaled by the curve; for i = 5, x is targetPos.x / 3 and y is
        // targetPos.y * curve(1/3).
        int size = 15;
        for (int i = 0; i < size; i++)
        {
            float rate = (float)i / (float)size;
            float y = curve.Evaluate(rate);
            Vector3 pos = targetPos;
            pos.x = targetPos.x * rate;
            pos.y = targetPos.y * y;
            posList.Add(pos);
        }
        posIndex = 0;
        activeOnIndexEnd = 0;
        updateSmokeFunc = updateSmokeStart;
    }

	// Update is called once per frame
	void Update ()
    {
        if(isPause)
        {
            return;
        }

        if(updateSmokeFunc != null)
        {
            updateSmokeFunc();
        }
    }

    private void updateSmokeEnd()
    {
        bool isShown = false;
        for (int i = 0; i < smokeObj.Length; i++)
        {
            if(smokeObj[i].enabled)
            {
                isShown = true;
                break;
            }
        }
        if(!isShown)
        {
            updateSmokeFunc = null;
        }
    }

    private void updateSmokeLoop()
    {
        for (int i = 0; i < smokeObj.Length; i++)
        {
            if(!smokeObj[i].enabled)
            {
                if (updateSmokePos(i))
                {
                    updateSmokeFunc = updateSmokeEnd;
                }
            }
        }
    }

    private void updateSmokeStart()
    {
        timer += Time.deltaTime;
        
        if(timer >= 0.026f)
        {
            activeOnIndexEnd++;
            // The timer runs from setup, and activeOnIndexEnd starts at 0 because setup has
            // already shown sprite 0.
            if(activeOnIndexEnd>=smokeObj.Length)
            {
                updateSmokeFunc = updateSmokeLoop;
                return;
            }
            smokeObj[activeOnIndexEnd].gameObject.SetActive(true);
            updateSmokePos(activeOnIndexEnd);
            timer = 0f;
        }
    }

    private bool updateSmokePos(int objIndex)
    {
        bool isEnd = false;
        // posIndex is advanced before use and shared by all sprites, so placements use indices 1
        // to 14 in order; the call after index 14 returns true and moves the caller to the end
        // phase.
        posIndex++;
        if (posIndex < posList.Count)
        {
            smokeAnim[objIndex].Play("Play");
            smokeObj[objIndex].gameObject.transform.localPosition = posList[posIndex];
        }
        else
        {
            isEnd = true;
        }
        return (isEnd);
    }

    public void setPause(bool isPause)
    {
        this.isPause = isPause;
        float speed = 0;
        if (!this.isPause)
        {
            speed = 1f;
        }

        for (int i = 0; i < smokeAnim.Length; i++)
        {
            smokeAnim[i].speed = speed;
        }
    }
}
