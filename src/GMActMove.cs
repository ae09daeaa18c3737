/*
 * Moves a GameObject in a straight line over a set duration. Setup records the start and target
 * positions and a start time, and each Update call with the current time interpolates the position
 * until the duration has passed, then goes idle.
 */
using UnityEngine;

public class GMActMove {
	private Vector3 srcPos;
	private Vector3 trgPos;
	private float actTime;
	private float beginTime = 0;
	
	GameObject	obj = null;

	public GMActMove()
	{
	}

	public void	Update(float time) {
		if(beginTime == 0) {
			return;
		}

		float	deltaTime = time - beginTime;
		float	rt = (deltaTime / actTime);
		if(rt >= 1.0f) {
			rt = 1.0f;
			beginTime = 0;
		}

		obj.transform.position = Vector3.Lerp(srcPos, trgPos, rt);

	}

	public void	Setup(ref GMActData data, GameObject obj, float time) {

		// If a previous move is unfinished, the object is snapped to its old target, so the new
		// move starts from there.
		if(beginTime > 0) {
			if(obj != null) {
				obj.transform.position = trgPos;
			}
		}

		{
			// 初期値セーブ
			this.srcPos = obj.transform.position;
		}

		{
			// 移動先
			float	x = data.trgX * SpritePosition.pixelPerWorld * SpritePosition.scale;
			float	y = data.trgY * SpritePosition.pixelPerWorld * SpritePosition.scale;

			if(data.valType == GMScrValType.Type.RELATIVE) {
				x += srcPos.x;
				y += srcPos.y;
			}

			trgPos = new Vector3(x, y, srcPos.z);
		}

		actTime = data.cmdVal;

		this.beginTime = time;

		this.obj = obj;

	}

}
