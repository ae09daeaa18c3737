/*
 * Turns pointer events on a UI panel into a drag delta and a press-release step, which other code
 * reads through static methods on a single instance. OnPointerDown records the start point, OnDrag
 * updates distance on each move and keeps isTouch alive, and Update drops isTouch once drags stop
 * arriving. In the screen-button operation mode, positions are world points on the pressed rect,
 * and a press followed by a release sets ClickStep to 2 until UseFlipper clears it. In other
 * modes, raw screen pixels are used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameTouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private static GameTouchPanel instance = null;

	RectTransform	m_DraggingPlane;

	[SerializeField]
	private Image	keyArea;

	bool	isTouch  = false;
	/// <summary>
	/// Counts the Updates since the last drag event; OnDrag resets it to 0.
	/// </summary>
	int		noDragCnt = 0;
	bool	isInit = false;

	Vector2				oldPos			= Vector2.zero;
	Vector2				distance		= Vector2.zero;


	public bool		IsTouch {
		get{
			return isTouch;
		}
	}

	public bool		IsInit {
		get{
			return isInit;
		}
	}

	// フリッパーのステップ管理
	// 0:入力なし 1:押下 2:入力離し
	private int nClickStep = 0;

	public int ClickStep
	{
		get { return nClickStep; }
		set { nClickStep = value; }
	}

	void Awake() {
		if (instance != null) {
			// Only this component is removed, so the duplicate's GameObject stays.
			Destroy (this);
		} else { 
		
			instance = this;

		}
	}

    // Start is called just before any of the Update methods is called the first time.
    void Start () {
		if (keyArea == null) {
			keyArea = this.GetComponent<Image>();
		}

		isInit = true;
    }

    // Update is called once per frame
    void Update () {
	
		if (isTouch == false) {
			return;
		}

		// With no further drags, the first Update raises the count to 1 and the second clears
		// isTouch, so a pointer held still stops counting as touching after two frames.
		if(noDragCnt >= 1) {
			isTouch  = false;
		}

		noDragCnt++;
	}

	static public bool check() {

		bool ret = false;

		// isInit is set in Start, so the static getters return their defaults until the instance
		// has run Start.
		if (instance != null && instance.isInit == true) {
			ret = true;
		}

		return ret;

	}

	static public bool getTouch() {

		bool ret = false;

		if (check() == false) {
			return ret;
		}

		ret = instance.isTouch;
		return ret;

	}

	static public Vector2 getDistance() {

		Vector2	ret = Vector2.zero;
		if (check() == false) {
			return ret;
		}

		// The last delta is kept after release, but it is hidden here once isTouch is false.
		if (instance.isTouch == false) {
			return ret;
		}

		ret = instance.distance;

		return ret;
	}

	/// <summary>
	/// Flipper使用関数
	/// true SCREENボタン押下状態
	/// false ボタン離し状態
	/// </summary>
	/// <returns></returns>
	static public bool IsFlipper()
	{
		if (check() == false)
		{
			return false;
		}

		if (instance.nClickStep == 2)
		{
			return true;
		}

		return false;
	}

	static public void UseFlipper()
	{
		if (check() == false)
		{
			return;
		}
		// Consumes a completed press, so IsFlipper keeps reporting a release until some caller
		// clears it here.
		instance.nClickStep = 0;
	}

	public void OnPointerDown (PointerEventData eventData) {

		if (Operation.GetOperation() == (int)OPERATION.OPERATION_TYPE.SCREEN_BUTTON) {
			// ボタン押下状態
			instance.nClickStep = 1;
			if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null) {
				m_DraggingPlane = eventData.pointerEnter.transform as RectTransform;
			}
			Vector3 globalMousePos;
			// m_DraggingPlane keeps the previous rect when the pointer is not over one now. The
			// start point changes only if the projection onto that plane succeeds.
			if(RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out globalMousePos)) {
				oldPos = new Vector2( globalMousePos.x, globalMousePos.y );
			}

		} else {
			oldPos = eventData.position;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Operation.GetOperation() == (int)OPERATION.OPERATION_TYPE.SCREEN_BUTTON) {
			if (instance.nClickStep == 1) {
				// ボタン離し状態
				instance.nClickStep = 2;
			}
		}

		isTouch  = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Ignores drags that began on a different object.
		if(eventData.pointerPress != this.gameObject) {
			return;
		}

		noDragCnt = 0;
		isTouch  = true;
		if (Operation.GetOperation() == (int)OPERATION.OPERATION_TYPE.SCREEN_BUTTON) {
			if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null) {
				m_DraggingPlane = eventData.pointerEnter.transform as RectTransform;
			}
			Vector3 globalMousePos;
			if(RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out globalMousePos)) {
				// Gives the delta since the previous event: moving from x 10 to x 14 yields
				// distance.x 4. oldPos then moves on, so the next drag is measured from this
				// point.
				distance.x = (globalMousePos.x - oldPos.x);
				distance.y = (globalMousePos.y - oldPos.y);
				oldPos = new Vector2( globalMousePos.x, globalMousePos.y );
			}

		} else {
			distance.x = (eventData.position.x - oldPos.x);
			distance.y = (eventData.position.y - oldPos.y);
			oldPos = eventData.position;
		}
	}
}
