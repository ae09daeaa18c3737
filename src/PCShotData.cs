/*
 * Inspector-editable settings for one player shot: offset, bullet speed and direction, follow-up
 * animation and sprite.
 */
using UnityEngine;

[System.Serializable]
public class PCShotData {
	public Vector2 correctionPos;
	public float bulletSpeedDegZ;
	public Vector3 bulletBaseSpeed;
	public int afterAnmIdx;
	public Sprite sprite;
}
