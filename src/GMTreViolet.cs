/*
 * Reacts to a 2D collision by spawning a hit effect and an enemy above the object, playing the
 * Open animation and a sound, then calling SetRemainTime so further hits are skipped.
 */
using UnityEngine;

public class GMTreViolet : GMTreBase 
{
	[SerializeField] GameObject hitEfcPrefab = null;
	[SerializeField] int createEnemyId = 0;
	[SerializeField] Animator anim = null;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		base.Start();	
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update();	
	}

	void OnCollisionEnter2D(Collision2D col) 
	{
		// Collisions are ignored while isRemainTime reports true; SetRemainTime at the end of this
		// method sets that up again.
		if(isRemainTime() == true)
		{
			return;
		}

		Vector3 createPos = this.transform.position;
		createPos += new Vector3(0f, 0.25f, 0f);
		GameObject hitEfc = Object.Instantiate(hitEfcPrefab, createPos, Quaternion.identity);

		createPos = this.transform.position;
		createPos += new Vector3(0f, 0.64f, 0f);
		GameEnemyMgr.Instance.SpawnEnemyFromTreasureBox(createEnemyId, createPos);

		anim.Play("Open");
		AudioManager.playSe("Effect41");

		SetRemainTime();
	}

	public override void Setup (float v0, float v1, float v2)
	{
		// Only v2 is used; the cast truncates it to the enemy id, so 3.7 becomes 3.
		createEnemyId = (int)v2;
	}
}
