/*
 * Drives a shadow whose sprite copies the parent image's sprite on every frame, using a per-frame
 * routine that is swapped as it goes. show turns the shadow on and holds it at a fixed world
 * position for the given time, then switches to copying the sprite only. hide slides it back to
 * the local origin, keeping z, and then turns it off. end does the same at once, and a pause stops
 * Update.
 */
using UnityEngine;

public class Boss_07ChildShadow : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer shadow;
    [SerializeField]
    private SpriteRenderer paretntImage;
    private float time = 0.25f;

    private float timer;

    private Vector3 pos = Vector3.zero;

    private UnityEngine.Events.UnityAction updateFunc;

    public bool IsActive {
        get
        {
            return (shadow.enabled);
        }
    }

    public bool isPause;

    //初期化処理
    public void setup(Material mat)
    {
        shadow.material = mat;
        shadow.material.SetInt("_Toggle", 1);
    }

    //サブルーチン
    void Update()
    {
        if (isPause)
        {
            return;
        }
        if (updateFunc != null)
        {
            updateFunc();
        }
    }

    //表示中
    private void updateShow()
    {
        timer += Time.deltaTime;
        if (timer < time)
        {
            // Pinning the world position keeps the shadow in place while its parent moves, until
            // the time runs out.
            transform.position = pos;
        }
        else
        {
            updateFunc = updateTrcking;
            timer = 0;
        }
        shadow.sprite = paretntImage.sprite;
    }
    private void updateTrcking(){
        shadow.sprite = paretntImage.sprite;
    }

    //非表示
    private void updateHide()
    {
        timer += Time.deltaTime;
        float t = timer / time;
        Vector3 tmp = Vector3.zero;
        tmp.z = transform.localPosition.z;
        // Lerp clamps t, so with time 0.25 and timer 0.3 (t is 1.2) the shadow lands exactly on
        // the origin.
        transform.localPosition = Vector3.Lerp(pos, tmp, t);
        if (t >= 1f)
        {
            updateFunc = null;
            timer = 0;
            shadow.enabled = false;
        }
        shadow.sprite = paretntImage.sprite;
    }

    public void show(float time)
    {
        transform.localPosition = Vector3.zero;
        pos = transform.position;
        shadow.enabled = true;
        updateFunc = updateShow;
        this.time = time;
        timer = 0;
    }
    public void hide(float time)
    {
        pos = transform.localPosition;
        updateFunc = updateHide;
        this.time = time;
        timer = 0;
    }
    public void end()
    {
        Vector3 tmp = Vector3.zero;
        tmp.z = transform.localPosition.z;
        transform.localPosition = tmp;
        shadow.enabled = false;
    }

    public void setPause(System.Boolean isPause)
    {
        this.isPause = isPause;
    }
}
