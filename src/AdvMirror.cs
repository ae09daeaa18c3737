/*
 * Plays an adventure scene's mirror effect on two sprite renderers, the mirror and its stars, each
 * driven by frame-pattern animations. setup loads and sorts both sprite sheets. openMirror then
 * runs a six-frame opening whose length comes from the command. When the opening ends or is
 * skipped, the mirror switches to a looping animation, the stars play a short show and then loop,
 * and the command queue is advanced. Update calls the update delegate each phase has stored, gated
 * by two flags. Separately, a prefab-based mirror-in animation can be instantiated under a parent
 * transform.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class AdvMirror : MonoBehaviour
{
    #region プロパティ定義

    /// <summary>
    /// スキップのステップ数
    /// </summary>
    private const int SKIP_STEP = 10;

    /// <summary>
    /// Filled by setup; the animation setters and updates look sprites up in these lists, so
    /// setup(true) must run before openMirror.
    /// </summary>
    private List<Sprite> mirrorMainSprites; //鏡の表示データ
    private List<Sprite> mirrorStarSprites; //星の表示データ

    [SerializeField]
    private SpriteRenderer mirrorMain;  //鏡の表示オブジェクト
    /// <summary>
    /// Swapped between the opening and loop updates as the phase changes; Update calls it only
    /// while isMainMirror is true.
    /// </summary>
    private UnityAction updateMainMirrarFunc;   //鏡アニメーション用
    private AnimationClass.PatternAnimation mirrorMainAnim; //鏡アニメーション用

    [SerializeField]
    private SpriteRenderer mirrorStar;  //星の表示オブジェクト
    private UnityAction updateMirrorStarFunc;   //星アニメーション用
    private AnimationClass.PatternAnimation mirrorStarAnim; //星アニメーション用

    [SerializeField]
    private Transform mirrorInObjParent;    //鏡出現演出オブジェクトの親
    private GameObject mirrorInAnimObj; //鏡出現演出オブジェクト
    private Animator mirrorInAnim;  //鏡出現演出アニメーション用
    private int mirrorInAnimLayer;  //アニメーションのレイヤー

    /// <summary>
    /// Set when the opening starts and left on, so Update keeps driving the loop after the opening
    /// ends.
    /// </summary>
    private bool isMainMirror;  //メイン鏡設置済みか
    private bool isMirrorStar;  //鏡効果系表示済みか
    private bool isMirrorInAnim;    //鏡特殊演出中中か

    #endregion

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start()
    {
        // The mirror stays hidden until openMirror shows it.
        this.mirrorMain.gameObject.SetActive(false);
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="isMirror">鏡を使用するか</param>
    public void setup(bool isMirror)
    {
        // With false, both sprite lists stay null, and no method that reads them may be called.
        if (!isMirror) { //鏡演出は未使用
            return;
        }

        //鏡リソース読み込み
        this.mirrorMainSprites = new List<Sprite>();
        Sprite[] ss = Resources.LoadAll<Sprite>("Texture/ADV/Mirror/adv_mirror");
        for (int i = 0; i < ss.Length; i++) { //リストに変換して格納
            this.mirrorMainSprites.Add(ss[i]);
        }

        //星リソース読み込み
        this.mirrorStarSprites = new List<Sprite>();
        ss = null;
        ss = Resources.LoadAll<Sprite>("Texture/ADV/Mirror/adv_mirror_star");
        for(int i = 0; i < ss.Length; i++) { //リストに変換して格納
            this.mirrorStarSprites.Add(ss[i]);
        }

        // Sorting fixes the list order that the animation lookups index into.
        this.mirrorMainSprites.Sort(AdvClass.compare);
        this.mirrorStarSprites.Sort(AdvClass.compare);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // Each delegate is assigned before its flag is set, so neither is called while null.
        if (this.isMainMirror) { //鏡の演出実行中
            this.updateMainMirrarFunc();
        }
        if (this.isMirrorStar) { //星の演出実行中
            this.updateMirrorStarFunc();
        }
    }

    /// <summary>
    /// 鏡を出現させる
    /// </summary>
    /// <param name="cmd">コマンド情報</param>
    public void openMirror(AdvClass.AdvCommand cmd)
    {
        // arg_1 is the total opening time, split evenly over the six opening frames.
        float animSpeed = AdvClass.convTextToFloat(cmd.arg_1);

        // The setter assigns the open update before isMainMirror turns on below, and sets the
        // first frame's sprite before the object is shown.
        this.setMainMirrorOpenAnim(animSpeed);
        this.mirrorMainAnim.restart(true);
        this.isMainMirror = true;
        this.mirrorMain.gameObject.SetActive(true);
    }

    /// <summary>
    /// 鏡出現のスキップ
    /// </summary>
    public void skipOpenMirror()
    {
        this.endMainMirror();
        // Skipping lands in the same state as a finished opening: loop animations running and the
        // next command released.
        AdvManager.setCmdNextAndLock(true, false); //オープン演出を完了させる
    }

    /// <summary>
    /// 鏡出現中の更新処理
    /// </summary>
    private void updateMainMirrorOpen()
    {
        this.mirrorMainAnim.updatePattern();

        // Checked before the sprite change, so the final step goes through endMainMirror, which
        // shows the last opening frame itself.
        if (mirrorMainAnim.IsEnd) { //メイン部分の登場演出が完了
            this.endMainMirror();
            AdvManager.setCmdNextAndLock(true, false); //オープン演出を完了させる
            return;
        }
        if (mirrorMainAnim.IsChange) { //アニメーションパターンが切り替わる時
            mirrorMain.sprite = mirrorMainSprites[mirrorMainAnim.getNowPattern()];
        }
    }

    /// <summary>
    /// 鏡出現を完了させる
    /// </summary>
    private void endMainMirror()
    {
        // Shows the last opening frame, then hands both renderers to their next phases; the caller
        // advances the command.
        this.mirrorMain.sprite = mirrorMainSprites[this.mirrorMainAnim.getLastPattern()];
        this.setMainMirroLoopAnim(); //以降はループアニメ
        this.setMirrorStarShowAnim(); //以降はループアニメ
        this.isMirrorStar = true;
    }

    /// <summary>
    /// 鏡出現中のループ時の更新処理
    /// </summary>
    private void updateMainMirrorLoop()
    {
        this.mirrorMainAnim.updatePattern();
        if (this.mirrorMainAnim.IsChange) { //アニメーションパターンが切り替わる時
            this.mirrorMain.sprite = mirrorMainSprites[this.mirrorMainAnim.getNowPattern()];
        }
    }

    /// <summary>
    /// 鏡出現時のアニメーション設定
    /// </summary>
    /// <param name="effectTime">表示時間</param>
    private void setMainMirrorOpenAnim(float effectTime)
    {
        int[] animPattern = new int[] { 0, 1, 2, 3, 4, 5 };
        // For example, effectTime 0.6 gives 0.1 per frame, 0.6 in total over six frames.
        float animTime = effectTime / animPattern.Length;
        float[] animTimes = new float[animPattern.Length];
        for (int i = 0; i < animTimes.Length; i++) {
            animTimes[i] = animTime;
        }
        // Later openings reuse the existing animation object, resetting it to these frames and
        // turning looping off.
        if (this.mirrorMainAnim == null) {
            this.mirrorMainAnim = new AnimationClass.PatternAnimation(animPattern, animTimes, false);
        } else {
            this.mirrorMainAnim.resetAll(animPattern, animTimes, 0);
            this.mirrorMainAnim.isLoop = false;
        }
        this.mirrorMain.sprite = this.mirrorMainSprites[this.mirrorMainAnim.getTopPattern()];
        this.updateMainMirrarFunc = this.updateMainMirrorOpen;
    }

    private void setMainMirroLoopAnim()
    {
        // Fourteen frames at 0.05 each make one loop cycle of 0.7.
        int[] animPattern = new int[] { 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
        float[] animTimes = new float[animPattern.Length];
        for (int i = 0; i < animTimes.Length; i++) {
            animTimes[i] = 0.05f;
        }
        if (this.mirrorMainAnim == null) {
            this.mirrorMainAnim = new AnimationClass.PatternAnimation(animPattern, animTimes, false);
        } else {
            this.mirrorMainAnim.resetAll(animPattern, animTimes, 0);
            this.mirrorMainAnim.isLoop = true;
        }
        // From here Update runs the loop update, which only changes sprites and never ends the
        // phase.
        this.updateMainMirrarFunc = this.updateMainMirrorLoop;
    }

    private void updateMirrorStartShow()
    {
        this.mirrorStarAnim.updatePattern();

        // After the four show frames, 0.1 in total, the stars switch to their loop.
        if (mirrorStarAnim.IsEnd) { 
            this.setMirrorStarLoopAnim();
            return;
        }

        if (mirrorStarAnim.IsChange) { //アニメーションパターンが切り替わる時
            this.mirrorStar.sprite = mirrorStarSprites[this.mirrorStarAnim.getNowPattern()];
        }
    }

    private void updateStarMirrorLoop()
    {
        this.mirrorStarAnim.updatePattern();
        if (this.mirrorStarAnim.IsChange) { //アニメーションパターンが切り替わる時
            this.mirrorStar.sprite = mirrorStarSprites[this.mirrorStarAnim.getNowPattern()];
        }
    }

    private void setMirrorStarShowAnim()
    {
        int[] animPattern = new int[] { 0, 1, 2, 3 };
        float[] animTimes = new float[animPattern.Length];
        for (int i = 0; i < animTimes.Length; i++) {
            animTimes[i] = 0.025f;
        }
        if (this.mirrorStarAnim == null) {
            this.mirrorStarAnim = new AnimationClass.PatternAnimation(animPattern, animTimes, false);
        } else {
            this.mirrorStarAnim.resetAll(animPattern, animTimes, 0);
            this.mirrorStarAnim.isLoop = false;
        }
        this.mirrorStar.sprite = this.mirrorStarSprites[this.mirrorStarAnim.getTopPattern()];
        this.updateMirrorStarFunc = this.updateMirrorStartShow;
    }

    private void setMirrorStarLoopAnim()
    {
        // Frames 4 to 7 at 0.025 each repeat every 0.1.
        int[] animPattern = new int[] { 4, 5, 6, 7 };
        float[] animTimes = new float[animPattern.Length];
        for (int i = 0; i < animTimes.Length; i++) {
            animTimes[i] = 0.025f;
        }
        if (this.mirrorStarAnim == null) {
            this.mirrorStarAnim = new AnimationClass.PatternAnimation(animPattern, animTimes, true);
        } else {
            this.mirrorStarAnim.resetAll(animPattern, animTimes, 0);
            this.mirrorStarAnim.isLoop = true;
        }
        this.mirrorStar.sprite = this.mirrorStarSprites[this.mirrorStarAnim.getTopPattern()];
        this.updateMirrorStarFunc = this.updateStarMirrorLoop;
    }



    public void playMirrorInAnim(AdvClass.AdvMirrorInAniamation mirrorAnim ,AdvClass.AdvCommand cmd)
    {
        // The instance is placed at the parent's origin at unit scale, whatever the prefab's own
        // transform held.
        mirrorInAnimObj = Instantiate(mirrorAnim.prefab);
        mirrorInAnimObj.transform.SetParent(this.mirrorInObjParent.transform);
        mirrorInAnimObj.transform.localPosition = Vector3.zero;
        mirrorInAnimObj.transform.localScale = Vector3.one;

        this.mirrorInAnim = null;
        // The prefab needs an Animator on its root object; otherwise the layer lookup below has no
        // Animator to call.
        this.mirrorInAnim = mirrorInAnimObj.GetComponent<Animator>();
        this.mirrorInAnimLayer = this.mirrorInAnim.GetLayerIndex("Base Layer");
    }

    public void nextAnim()
    {
        
    }

    /// <summary>
    /// Returns the length of the state now playing on the Base Layer of the mirror-in Animator;
    /// valid only after playMirrorInAnim has stored that Animator.
    /// </summary>
    private float getAnimationLength()
    {
        int layer_0 = this.mirrorInAnim.GetLayerIndex("Base Layer");
        AnimatorStateInfo stateInfo_0 = this.mirrorInAnim.GetCurrentAnimatorStateInfo(layer_0);

        return stateInfo_0.length;
    }
}
