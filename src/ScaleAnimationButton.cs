//ScaleAnimationButton
//Unityにおける、ボタンアニメーションのスクリプト
//使い方
//Gameobjectに本スクリプトを付加して、
//OnClickの処理を記述する。

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// 押したときのアニメーションをするボタン
/// </summary>
public class ScaleAnimationButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	[SerializeField] private Image buttonImage;
	[SerializeField] private Color normalColor;
	[SerializeField] private Color disableColor;

	[SerializeField] private AnimationCurve downCurve;    ///< ボタンが押された時のアニメーション

	[SerializeField] private AnimationCurve upCurve;      ///< ボタンが離された時のアニメーション

	[SerializeField] private Button.ButtonClickedEvent onClick;

	[SerializeField] private bool intaractable = true;

	/// <summary>
	/// Holds the curve now playing, or null when idle. startAnimation compares it by reference so
	/// the same curve is not restarted.
	/// </summary>
	private AnimationCurve curve;

	/// <summary>
	/// Set to the time of the curve's last key. IEButtonAnimation runs until its timer reaches this
	/// value.
	/// </summary>
	private float endTime;
	/// <summary>
	/// Captured in Start and restored in OnDisable. It is also restored when the button is disabled
	/// while inactive.
	/// </summary>
	private Vector3 defaultScale = Vector3.one;

	/// <summary>
	/// ボタンのステータス
	/// </summary>
	private enum ButtonState : int {
		None = 0,
		Down = 1,
		Up = 2,
		Out = 3
	}

	private ButtonState state;

	public bool Intaractale{
		get { return (intaractable); }
		set { setIntaractable (value);}
	}

	private void Start(){
		setIntaractable (intaractable);
		defaultScale = gameObject.transform.localScale;
	}

	/// <summary>
	/// Any call resets state to None, so a pending release no longer fires onClick. Disabling an
	/// active button shrinks it toward 1 by coroutine. An inactive one snaps to defaultScale
	/// instead, since coroutines cannot start on an inactive object.
	/// </summary>
	private void setIntaractable(bool isIntaractable){
		state = ButtonState.None;
		intaractable = isIntaractable;
		if (!intaractable) {
			if (!gameObject.activeInHierarchy) {
				gameObject.transform.localScale = defaultScale;
			} else {
				resetAnimation ();
				StartCoroutine ("IEScaleDefaultAnimation");
			}
			buttonImage.color = disableColor;
		} else {
			buttonImage.color = normalColor;
		}

	}

	/// <summary>
	/// Steps the x scale down by 0.05 per frame until it is at most 1, using x for both axes.
	/// Example: 1.12 passes 1.07 and 1.02 and ends near 0.97 after three frames. The target is 1
	/// rather than defaultScale.
	/// </summary>
	private IEnumerator IEScaleDefaultAnimation(){
		float scl = gameObject.transform.localScale.x;
		Vector3 vecScl = new Vector3 (scl, scl, 1); 
		gameObject.transform.localScale = vecScl;
		while (scl > 1.0f) {
			scl -= 0.05f;
			vecScl = new Vector3 (scl, scl, 1); 
			gameObject.transform.localScale = vecScl;
			yield return 0;
		}
	}

	private void OnDisable(){
		resetAnimation ();
		gameObject.transform.localScale = defaultScale;
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	/// <param name="state">押された状態を渡す </param>
	private void startAnimation(ButtonState state){
		AnimationCurve newCurve = null;
		switch (state) {
		case ButtonState.Down:
			newCurve = downCurve;
			break;
		case ButtonState.Up:
		case ButtonState.Out:
			newCurve = upCurve;
			break;
		default:
			break;
		}
		//同じアニメーションではなければ、アニメーションをセットする
		if (curve != newCurve) {
			setAnimation (newCurve);
		}
	}
		
	/// <summary>
	/// アニメーションの状態をリセットする
	/// </summary>
	private void resetAnimation(){
		// Coroutines started by name must be stopped by the same name, so these strings must match
		// the method names.
		StopCoroutine ("IEScaleDefaultAnimation");
		StopCoroutine ("IEButtonAnimation");
		curve = null;
		endTime = 0;
	}

	/// <summary>
	/// アニメーションをセットして、コルーチンを開始する。
	/// </summary>
	/// <param name="newCureve">次のアニメーションのカーブ</param>
	private void setAnimation(AnimationCurve newCureve)
	{
		//状態のリセットを行い。
		resetAnimation ();

		curve = newCureve;
		// The curve needs at least one key, because endTime is taken from its last key.
		endTime = curve.keys [curve.length - 1].time;
		//アニメーションプレイヤー開始
		StartCoroutine ("IEButtonAnimation");
	}

	/// <summary>
	/// ボタンアニメーション
	/// </summary>
	/// <returns>ループ中 </returns>
	private IEnumerator IEButtonAnimation(){
		float timer = 0;
		float scl = curve.Evaluate(0);
		Vector3 vecScl = new Vector3(scl,scl,1);
		transform.localScale = vecScl; 

		//アニメーションが終わるまで、カーブに従って移動を実行
		while(timer < endTime){
			 scl = curve.Evaluate(timer);
			 vecScl = new Vector3(scl,scl,1);
			transform.localScale = vecScl;
			timer += Time.deltaTime;
			yield return 0;
		}
		scl = curve.Evaluate(endTime);
		vecScl = new Vector3(scl,scl,1);
		transform.localScale = vecScl;
		animationEnd ();
	}

	/// <summary>
	/// アニメーション終了時の処理
	/// </summary>
	private void animationEnd(){

		// onClick fires only when the release animation finishes while state is still Up. A
		// setIntaractable call in the meantime resets state and cancels the click.
		switch (state) {
		case ButtonState.Down:
		case ButtonState.Out:
			//何もしない
			break;
		case ButtonState.Up:
			//アニメーションが終わり、ステータスはアップだった場合。
			onClick.Invoke ();
			state = ButtonState.None;
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// ポインターＤＯＷＮ（IPointerDownHandler継承したイベントハンドラ）
	/// </summary>
	/// <param name="eventData">イベントデータ</param>
	public void OnPointerDown(PointerEventData eventData){
		if (!intaractable) {
			return;
		}
		//一度もUPの状態にならなかった場合、下がった状態へ
		if (state != ButtonState.Up) {
			state = ButtonState.Down;
			startAnimation (ButtonState.Down);
		} 
	}

	/// <summary>
	/// ポインターUP（IPointerUpHandler継承したイベントハンドラ）
	/// </summary>
	/// <param name="eventData">イベントデータ</param>
	public void OnPointerUp(PointerEventData eventData){
		if (!intaractable) {
			return;
		}
		//直前まで下がった状態だった場合、上がった状態へ
		if (state == ButtonState.Down) {
			state = ButtonState.Up;
			startAnimation (ButtonState.Up);
		}
	}

		/// <summary>
		/// ポインター画面から外れた (IPointerExitHandler継承したイベントハンドラ）
		/// </summary>
		/// <param name="eventData">イベントデータ</param>
		public void OnPointerExit(PointerEventData eventData){
		if (!intaractable) {
			return;
		}
		//直前までドラッグダウンした状態だった場合、下がった状態を解除する
		if (state == ButtonState.Down) {
			// Out blocks OnPointerUp, but a new press sets Down again and restarts the press
			// animation.
			state = ButtonState.Out;
			startAnimation (ButtonState.Out);
		}
	}
}
