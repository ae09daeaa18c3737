/*
 * Unity asset that stores a list of animation curves.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomEaisingSet : ScriptableObject {
	
	/// <summary>
	/// Starts empty, and Unity serializes it because it is public.
	/// </summary>
	public List<AnimationCurve> easingList = new List<AnimationCurve>();
}
