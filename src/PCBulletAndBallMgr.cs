/*
 * Tracks spawned ball and cannon-bullet GameObjects in two separate lists, so callers can add
 * them, remove them, or destroy every tracked object of one kind at once. Callers reach it through
 * Instance, which the first instance's Awake sets; any later copy destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCBulletAndBallMgr : MonoBehaviour {

    /// <summary>
    /// Each list holds an object at most once, because the Add methods skip objects already
    /// present.
    /// </summary>
    List<GameObject> activeBallList = new List<GameObject>();
	List<GameObject> activeCannonBulletList = new List<GameObject>();

	// 静的なフィールド<br>
	// 参照  PCBulletAndBallMgr.Instance
	private static PCBulletAndBallMgr s_instance;
	
	/// <summary>
	/// Null until some instance's Awake has run.
	/// </summary>
	public static PCBulletAndBallMgr Instance
	{
		get
		{
			return s_instance;
		}
	}

	/// <summary>
	/// Removes the object if it is present; an object not in the list is ignored.
	/// </summary>
	public void RemoveBallList(GameObject ball) {
        if (activeBallList == null)
            return;

        if (activeBallList.Count > 0) {
            int iRemove = activeBallList.IndexOf(ball);
            if (iRemove >= 0) {
                activeBallList.RemoveAt(iRemove);
            }
        }
    }

    public void AddBallList(GameObject ball) {
        if (activeBallList == null)
            return;
        int i = activeBallList.IndexOf(ball);
        if (i == -1) {
            activeBallList.Add(ball);
        }
    }

    void ClearBallList() {
        activeBallList.Clear();
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the loop does not change the list; the list
    /// is then emptied of the destroyed references.
    /// </summary>
    public void AllBallListDestory() {
        foreach (GameObject ball in activeBallList) {
            Destroy(ball);
        }
        ClearBallList();
    }

	public void RemoveCannonBulletList(GameObject bullet) {
		if (activeCannonBulletList == null)
			return;
		
		if (activeCannonBulletList.Count > 0) {
			int iRemove = activeCannonBulletList.IndexOf(bullet);
			if (iRemove >= 0) {
				activeCannonBulletList.RemoveAt(iRemove);
			}
		}
	}
	
	public void AddCannonBulletList(GameObject bullet) {
		if (activeCannonBulletList == null)
			return;
		int i = activeCannonBulletList.IndexOf(bullet);
		if (i == -1) {
			activeCannonBulletList.Add(bullet);
		}
	}
	
	void ClearCannonBulletList() {
		activeCannonBulletList.Clear();
	}
	
	public void AllCannonBulletDestory() {
		foreach (GameObject bullet in activeCannonBulletList) {
			Destroy(bullet);
		}
		ClearCannonBulletList();
	}


	// Awake関数<br>
	// オブジェクトが生られた時に呼ばれる 1回のみ
	void Awake() {
		// 静的なフィールドの初期化
		if( s_instance == null )
		{
			// まだ作られていない場合
			s_instance = this;
		}
		else if( s_instance != this )
		{
			// 自分自身でない場合(同じモノだった場合) // 重複したものは破棄
			Destroy( gameObject );
			return;
		}
	}
}
