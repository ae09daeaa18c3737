/*
 * Holds the control settings in static fields that other scripts read through the static getters.
 * When onoff is set, it also shows a settings panel with text for the current operation, speed and
 * arrow type. The speed buttons set flags that Update turns into accelerating increments or
 * decrements. Each speed change raises speed_update so that Update rewrites the speed label.
 * Because the settings are static, all instances share them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Operation : MonoBehaviour {

	public bool onoff;

	public GameObject operation;
	public GameObject speedtype;
	public GameObject arrowtype;

	/// <summary>
	/// Default settings. Arrow type 3 selects the last layout in ArrowButton. Speeds are stored in
	/// tenths, so 100 means 10.0.
	/// </summary>
	private static int operation_type = (int)OPERATION.OPERATION_TYPE.SCREEN_BUTTON;
	private static int speedtype_type = 100;
	private static int speed2nd_type = 50;
	private static int arrowtype_type = 3;

	/// <summary>
	/// Static so that SetSpeed2ndtype can request a label refresh without an instance.
	/// </summary>
	private static bool speed_update = false;
	private Text _operation_str;
	private Text _speedtype_str;
	private Text _arrowtype_str;

	private bool speed_addflag = false;
	private bool speed_subflag = false;
	private int speed_count = 0;

	// Use this for initialization
	void Awake () {

		// When onoff is false, only the panel is hidden. The Text fields stay null, and Update's
		// label write is also gated on onoff.
		if (onoff == true) {

			operation.SetActive (true);

			_operation_str = 
				operation.transform.Find ("text").GetComponent<Text> ();
			_speedtype_str = 
				speedtype.transform.Find ("text").GetComponent<Text> ();
			_arrowtype_str = 
				arrowtype.transform.Find ("text").GetComponent<Text> ();

			// 操作変更
			if (operation_type == 0) {
				_operation_str.text = "操作案\n" + "いままでの";

			} else if (operation_type == 1) {
				_operation_str.text = "操作案 ②";

			} else if (operation_type == 2) {
				_operation_str.text = "操作案 ⑤";
				// Operation 2 reveals both the speed and arrow-type panels, while operation 3
				// reveals only the speed panel.
				speedtype.SetActive (true);
				arrowtype.SetActive (true);

			} else if (operation_type == 3) {
				_operation_str.text = "操作案 ⑦-①";
				speedtype.SetActive (true);

			} else if (operation_type == 4) {
				_operation_str.text = "操作案 ⑦-②";
			}

			// スピード変更
			speed_update = true;

			// アロータイプ変更
			if (arrowtype_type == 0) {
				_arrowtype_str.text = "正方形\n２つが隣接";
			} else if (arrowtype_type == 1) {
				_arrowtype_str.text = "長方形\n２つが隣接";
			} else if (arrowtype_type == 2) {
				_arrowtype_str.text = "正方形\n２つ離れる";
			} else if (arrowtype_type == 3) {
				_arrowtype_str.text = "長方形\n２つ離れる";
			}

		} else if (onoff == false) {

			operation.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {

		// スピード変更
		if (speed_addflag == true) {

			// Repeat schedule for a held button. Steps fire at counts 0, 10, 19, 27, 34, 40, 45,
			// 49 and 52, so the gaps shrink from 10 frames to 2. From 54 on, a step fires every
			// frame. The counter is capped at 60 so it stays in that every-frame range.
			if (speed_count == 0 ||
			   speed_count == 10 ||
			   speed_count == 19 ||
			   speed_count == 27 ||
			   speed_count == 34 ||
			   speed_count == 40 ||
			   speed_count == 45 ||
			   speed_count == 49 ||
			   speed_count == 52 ||
			   speed_count >= 54) {

				speedtype_type += 1;
				// Wraps around: 501 becomes 0, and the decrement below turns -1 into 500.
				if (speedtype_type > 500) {
					speedtype_type = 0;
				}

				if (_speedtype_str != null) {

					speed_update = true;
				}
			}

			speed_count++;
			if (speed_count > 60) {
				speed_count = 60;
			}
		}

		if (speed_subflag == true) {
			if (speed_count == 0 ||
			   speed_count == 10 ||
			   speed_count == 19 ||
			   speed_count == 27 ||
			   speed_count == 34 ||
			   speed_count == 40 ||
			   speed_count == 45 ||
			   speed_count == 49 ||
			   speed_count == 52 ||
			   speed_count >= 54) {

				speedtype_type -= 1;
				if (speedtype_type < 0) {
					speedtype_type = 500;
				}

				if (_speedtype_str != null) {

					speed_update = true;
				}

			}

			speed_count++;
			if (speed_count > 60) {
				speed_count = 60;
			}
		}

		// スピード変更
		if (onoff == true && speed_update == true) {

			// Formats the values in tenths; for example, 100 and 50 display as 10.0 and 5.0.
			_speedtype_str.text = "スピード\n" + speedtype_type / 10
			+ "." + speedtype_type % 10 + "\n(落下補正"
				+ speed2nd_type / 10 + "." + speed2nd_type % 10 + ")";
			speed_update = false;

		}
	}

	public static int GetOperation()
	{
		return operation_type;
	}

	public static int GetArrowtype()
	{
		return arrowtype_type;
	}

	public static float GetSpeedtype()
	{
		// Returns the sum of both speeds in whole units. With the defaults, (100 + 50) / 10.0
		// gives 15.0.
		return (speedtype_type + speed2nd_type) / 10.0f;
	}

	/// <summary>
	/// true sets the second speed to 5.0 and false sets it to 0. Either way, the label is refreshed
	/// on the next Update of an instance with onoff set.
	/// </summary>
	public static void SetSpeed2ndtype(bool speed_flag)
	{
		// 落下
		if (speed_flag == true) {
			speed2nd_type = 50;
		}

		// 上昇
		if (speed_flag == false) {
			speed2nd_type = 0;
		}

		speed_update = true;
	}

	public void ButtonOperationSet()
	{
    }

    public void ButtonSpeedAddSet()
	{
		speed_addflag = true;
    }

    public void ButtonSpeedSubSet()
	{
		speed_subflag = true;
    }
	/// <summary>
	/// Release resets speed_count, so the next press starts the schedule at count 0 with an
	/// immediate step.
	/// </summary>
	public void ButtonSpeedAddOff()
	{
		speed_addflag = false;
		speed_count = 0;
	}
	public void ButtonSpeedSubOff()
	{
		speed_subflag = false;
		speed_count = 0;
	}

	public void ButtonArrowtypeSet()
	{
	}
}
