/*
 * Freezes the Animators in the list while the game is paused and resumes them at normal speed once
 * it leaves pause, by comparing each frame's GameSystem status with the one seen last frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimControl : MonoBehaviour {

	[SerializeField]
	private List<Animator> m_animList = new List<Animator> ();

	private GameSystem.GameState oldState;
	// Update is called once per frame
	void Update () 
	{
		if (GameSystem.instance.GetGameStatus () != oldState) {
			if (GameSystem.instance.GetGameStatus () == GameSystem.GameState.PAUSE) {
				foreach(var item in m_animList) {
					item.speed = 0.0f;	
				}
			} else if(oldState == GameSystem.GameState.PAUSE) {
				foreach(var item in m_animList) {
					item.speed = 1.0f;	
				}
			}
		}
		// Stored after the check so only real changes act; speed goes back to 1 only when leaving
		// PAUSE, not on other changes.
		oldState = GameSystem.instance.GetGameStatus ();

		if (GameSystem.instance.GetGameStatus () == GameSystem.GameState.PAUSE) {
			return;
		}
	}
}
