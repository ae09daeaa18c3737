/*
 * Shows a looping four-frame landing marker for the current character's sprite set, positioned at
 * a target x. Each time the object is enabled, the sprite child is hidden, then shown and animated
 * after waitTime (0.25 s) of play-state frames. The wait and the animation advance only while the
 * game state is PLAY, and the DEAD state deactivates the whole object. Start loads the data and
 * then deactivates the object; guarded by isInit, OnEnable does the per-show reset only after
 * that.
 */
using UnityEngine;

/// <summary>
/// 着弾位置にあるobj
/// </summary>
public class BallLanding : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer spriteRendere;

    private Sprite[] sprites;

    private AnimationClass.PatternAnimation anim;

    private float timer;

    private bool isWait;

    private GameSystem.GameState oldGameState;

    [SerializeField]
    private float loopTime = 0.2f;
    private float waitTime = 0.25f;

    private bool isInit;

    public bool IsInit {
        get { return isInit; }
    }

    // Use this for initialization
    void Start () {
        string path = "Texture/Charactor/BallLanding/landing_";
        sprites = Resources.LoadAll<Sprite>(path + UserData.PlayCharaInfo.CharaId.ToString("D02"));


        int[] pattern = new int[] { 0, 1, 2, 3 };
        float[] interval = new float[pattern.Length];

        for (int i = 0; i < pattern.Length; i++) {
            // Each frame gets an equal share of the loop, so the default loopTime of 0.2 over four
            // frames gives 0.05 s per frame.
            interval[i] = loopTime / pattern.Length;
        }

        anim = new AnimationClass.PatternAnimation(pattern, interval,true);

        setActive(false);

        isWait = false;

        isInit = true;
    }

    void OnEnable() {

        // The first OnEnable runs before Start, when sprites and anim are still null, so the reset
        // is skipped until Start has set isInit.
        if (!isInit) {
            return;
        }

        spriteRendere.gameObject.SetActive(false);
        spriteRendere.sprite = sprites[0];
        anim.restart(true);
        timer = 0f;
        isWait = true;
    }
	
	// Update is called once per frame
	void Update () {

        if(GameSystem.instance.GetGameStatus() == GameSystem.GameState.DEAD) {
            setActive(false);
            return;
        }

        if (!getUpdate()) {
            return;
        }

        if (!isWait) {

            anim.updatePattern();

            if (anim.IsChange) {
                spriteRendere.sprite = sprites[anim.getNowPattern()];
            }

        } else {
            timer += Time.deltaTime;

            // Timer only grows on frames where getUpdate allowed the update, so pauses in other
            // states stretch the delay.
            if (timer > waitTime) {
                spriteRendere.sprite = sprites[0];
                anim.restart(true);
                spriteRendere.gameObject.SetActive(true);
                timer = 0;
                isWait = false;
            }


        }

    }

    private bool getUpdate() {

        bool ret = false;

        GameSystem.GameState state = GameSystem.instance.GetGameStatus();

        // Only on the first PLAY frame after any other state, and only if the animation is already
        // running, is it restarted, here with false.
        if(oldGameState != state ) {

            if ( !isWait && (state == GameSystem.GameState.PLAY)) {
                anim.restart(false);
            }

        }

      
        if(state == GameSystem.GameState.PLAY) {
            ret = true;
        }

        oldGameState = state;

        return ret;
    }

    public void setLandingPos(Vector3 tagetPos){
        // Only x follows the target; the sprite's own y and z are kept.
        Vector3 pos = spriteRendere.transform.position;
        pos.x = tagetPos.x;
        spriteRendere.transform.position = pos;

    }

    /// <summary>
    /// アクティブにしないと管理が変更された際にObjが消える。
    /// SpriteRendererだけだとまずい。
    /// 全体対象にすると、一瞬で消える
    /// </summary>
    public void setActive(bool isActive) {

        // The sprite child is hidden only on deactivation; on activation OnEnable hides it and the
        // wait in Update shows it.
        if (!isActive) {
            spriteRendere.gameObject.SetActive(isActive);
        }

        gameObject.SetActive(isActive);
        timer = 0f;

    }

    public bool getLandigImageActive() {
        bool ret = false;

        ret = spriteRendere.gameObject.activeSelf;


        return ret;
    }
}
