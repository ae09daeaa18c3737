/*
 * Drives an on-screen left/right control. It shows or hides the two arrow buttons and a lever
 * graphic according to Operation's static settings, lays them out for one of four arrow types, and
 * animates the arrow of a held button. Update polls Operation every frame but reapplies visibility
 * and layout only when a value changes. The four button handlers run on press and release. They
 * forward the state to GamePlayer and set the flags that Update reads to swap the lever image and
 * bounce the arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowButton : MonoBehaviour {

    /// <summary>
    /// Parent objects of the two arrow buttons and the lever. Start looks up children named "left",
    /// "right", "Lever_L", "Lever_R" and "Lever_N" under them, so those children must exist.
    /// </summary>
    public GameObject buttonLeft;
    public GameObject buttonRight;
    public GameObject buttonLever;

    /// <summary>
    /// Current and last-applied Operation values. Update compares each pair so visibility and
    /// layout are rewritten only when a value changes.
    /// </summary>
    private int operation_new;
    private int operation_old;
    private int arrowtype_new;
    private int arrowtype_old;

    private RectTransform rectbuttonLeft;
    private RectTransform rectbuttonRight;
    private RectTransform rectbuttonLever;

    private RectTransform ArrowLeft;
    private RectTransform ArrowRight;

    private GameObject Lever_L;
    private GameObject Lever_R;
    private GameObject Lever_N;

    /// <summary>
    /// Frame counter for the arrow bounce. It is shared by both arrows and reset to 0 on every
    /// press or release.
    /// </summary>
    private int arrow_count = 0;
    /// <summary>
    /// Set by every button handler. It tells the next Update to refresh the lever image and put
    /// both arrows back at their base positions.
    /// </summary>
    private bool arrow_flag = false;
    private bool left_flag = false;
    private bool right_flag = false;

    /// <summary>
    /// 初期化.
    /// </summary>
    void Start () {

        // 操作取得
        operation_new = Operation.GetOperation();
        // -1 never matches an operation value returned here, so the first Update always applies
        // visibility.
        operation_old = -1;

        // アロータイプ
        arrowtype_new = Operation.GetArrowtype();
        // Likewise, -1 forces the first Update to apply one of the layouts.
        arrowtype_old = -1;


        // ボタンゲッター
        rectbuttonLeft = buttonLeft.GetComponent<RectTransform>();
        rectbuttonRight = buttonRight.GetComponent<RectTransform>();
        rectbuttonLever = buttonLever.GetComponent<RectTransform>();

        // 矢印ゲッター
        ArrowLeft = buttonLeft.transform.Find("left").GetComponent<RectTransform>();
        ArrowRight = buttonRight.transform.Find("right").GetComponent<RectTransform>();

        // レバーゲッター
        Lever_L = buttonLever.transform.Find("Lever_L").gameObject;
        Lever_R = buttonLever.transform.Find("Lever_R").gameObject;
        Lever_N = buttonLever.transform.Find("Lever_N").gameObject;

        // レバー初期値
        Lever_L.SetActive(false);
        Lever_R.SetActive(false);
        Lever_N.SetActive(true);

        // 矢印初期値
        arrow_flag = false;
	}

    /// <summary>
    /// 更新処理.
    /// </summary>
    void Update () {

        // 操作切り替え
        operation_new = Operation.GetOperation();

        if (operation_old != operation_new)
        {
            // 「レバー&矢印」表示
            if (operation_new == 2)
            {
                // Only operation 2 shows the arrows and lever. Any other value hides all three.
                buttonLeft.SetActive(true);
                buttonRight.SetActive(true);
                buttonLever.SetActive(true);
            }
            // 「レバー&矢印」非表示
            else
            {
                buttonLeft.SetActive(false);
                buttonRight.SetActive(false);
                buttonLever.SetActive(false);
            }

            operation_old = operation_new;
        }

        // アロータイプ切り替え
        arrowtype_new = Operation.GetArrowtype();

        // Each arrow type sets the control's root x position, the buttons' x offsets and their
        // size, and keeps the y values. For example, type 3 places the root at -130 and the
        // buttons at -97.5 and 97.5, each 180 by 120. A value outside 0 to 3 changes nothing but
        // is still recorded as applied, so it is not retried.
        if(arrowtype_old != arrowtype_new)
        {
            // 正方形&2つ隣接
            if (arrowtype_new == 0)
            {
                this.transform.localPosition = new Vector3(-210, this.transform.localPosition.y, 0);
                rectbuttonLeft.localPosition = new Vector3(-50, rectbuttonLeft.localPosition.y, 0);
                rectbuttonRight.localPosition = new Vector3(50, rectbuttonRight.localPosition.y, 0);
                rectbuttonLeft.sizeDelta = new Vector2(96, 96);
                rectbuttonRight.sizeDelta = new Vector2(96, 96);
            }
            // 長方形&2つ隣接
            else if (arrowtype_new == 1)
            {
                this.transform.localPosition = new Vector3(-162, this.transform.localPosition.y, 0);
                rectbuttonLeft.localPosition = new Vector3(-74, rectbuttonLeft.localPosition.y, 0);
                rectbuttonRight.localPosition = new Vector3(74, rectbuttonRight.localPosition.y, 0);
                rectbuttonLeft.sizeDelta = new Vector2(160, 120);
                rectbuttonRight.sizeDelta = new Vector2(160, 120);
            }
            // 正方形&2つ離れる
            else if (arrowtype_new == 2)
            {
                this.transform.localPosition = new Vector3(-187, this.transform.localPosition.y, 0);
                rectbuttonLeft.localPosition = new Vector3(-73.5f, rectbuttonLeft.localPosition.y, 0);
                rectbuttonRight.localPosition = new Vector3(73.5f, rectbuttonRight.localPosition.y, 0);
                rectbuttonLeft.sizeDelta = new Vector2(96, 96);
                rectbuttonRight.sizeDelta = new Vector2(96, 96);
            }
            // 長方形&2つ離れる
            else if (arrowtype_new == 3)
            {
                this.transform.localPosition = new Vector3(-130, this.transform.localPosition.y, 0);
                rectbuttonLeft.localPosition = new Vector3(-97.5f, rectbuttonLeft.localPosition.y, 0);
                rectbuttonRight.localPosition = new Vector3(97.5f, rectbuttonRight.localPosition.y, 0);
                rectbuttonLeft.sizeDelta = new Vector2(180, 120);
                rectbuttonRight.sizeDelta = new Vector2(180, 120);
            }

            arrowtype_old = arrowtype_new;
        }

        // 矢印再セット
        if (arrow_flag)
        {

            // The lever image follows the held buttons: neither held shows Lever_N, left shows
            // Lever_L, and right shows Lever_R. If both are held, the right block runs last and
            // Lever_R stays visible.
            if (left_flag == false && right_flag == false) {
                Lever_L.SetActive(false);
                Lever_R.SetActive(false);
                Lever_N.SetActive(true);
            }
            if (left_flag)
            {
                Lever_L.SetActive(true);
                Lever_R.SetActive(false);
                Lever_N.SetActive(false);
            }
            if (right_flag)
            {
                Lever_L.SetActive(false);
                Lever_R.SetActive(true);
                Lever_N.SetActive(false);
            }

            // Restores the base arrow positions on every press or release, so a bounce interrupted
            // partway never leaves an arrow offset.
            ArrowLeft.localPosition = new Vector3(-25, ArrowLeft.localPosition.y, 0);
            ArrowRight.localPosition = new Vector3(25, ArrowRight.localPosition.y, 0);

            arrow_flag = false;
        }

        // While left is held, the arrow sits at -25 until frame 15, jumps to 5, and returns to -25
        // at frame 30, when the counter restarts. The 30-frame cycle is counted in frames, not
        // time.
        if (left_flag)
        {
            arrow_count++;

            if (arrow_count == 15)
            {
                ArrowLeft.localPosition = new Vector3(5, ArrowLeft.localPosition.y, 0);
            }
            if (arrow_count == 30)
            {
                ArrowLeft.localPosition = new Vector3(-25, ArrowLeft.localPosition.y, 0);
                arrow_count = 0;
            }
        }
        if (right_flag)
        {
            arrow_count++;

            if (arrow_count == 15)
            {
                // Mirrors the left bounce: the right arrow moves from 25 to -5 at frame 15 and
                // back at frame 30.
                ArrowRight.localPosition = new Vector3(-5, ArrowRight.localPosition.y, 0);
            }
            if (arrow_count == 30)
            {
                ArrowRight.localPosition = new Vector3(25, ArrowRight.localPosition.y, 0);
                arrow_count = 0;
            }
        }
    }

    /// <summary>
    /// Press handler for the left button. It tells GamePlayer that left movement is on, then
    /// requests the lever refresh and restarts the bounce from count 0. The other three handlers
    /// follow the same pattern.
    /// </summary>
    public void arrowLeftButtonDown()
    {
        GamePlayer.leftMoveButton(true);
        left_flag = true;

        arrow_flag = true;
        arrow_count = 0;
    }
    /// <summary>
    /// Release clears left_flag. The next Update then shows the neutral or right lever, and the
    /// left arrow stays at its base position.
    /// </summary>
    public void arrowLeftButtonUp()
    {
        GamePlayer.leftMoveButton(false);
        left_flag = false;

        arrow_flag = true;
        arrow_count = 0;
    }

    public void arrowRightButtonDown()
    {
        GamePlayer.rightMoveButton(true);
        right_flag = true;

        arrow_flag = true;
        arrow_count = 0;
    }
    public void arrowRightButtonUp()
    {
        GamePlayer.rightMoveButton(false);
        right_flag = false;

        arrow_flag = true;
        arrow_count = 0;
    }
}
