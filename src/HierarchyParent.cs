/*
 * Creates one persistent parent GameObject per object category, each at a fixed z depth, and files
 * objects under them by category. AttachParent builds the whole set lazily on first use through
 * CreateParent. GlobalSingleton's Instance getter calls AttachParent with SINGLETON for every
 * singleton it creates, and that includes this class. The actor categories also get a matching
 * Unity tag on attach.
 */
using UnityEngine;

/// <summary>
/// Categories accepted by AttachParent and GetHiearchyParent. NA is AttachParent's default and
/// matches no case.
/// </summary>
public enum eParentType
{
	SINGLETON,

	GROUND_1,					// bg
	GROUND_2,					
	GROUND_3,					

	AIR_1,						// enemy air
	AIR_2,
	AIR_3,
	AIR_TOP,

	ENEMY,
	ENEMY_BULLET,
	PLAYER,
	PLAYER_BULLET,

	NA
};

/// <summary>
/// When Instance creates this object, GlobalSingleton stores it before calling AttachParent on it.
/// The nested Instance call therefore returns this same object, because C# lock is reentrant, and
/// the object places itself under the Singleton parent.
/// </summary>
public class HierarchyParent : GlobalSingleton<HierarchyParent> {
	/// <summary>
	/// Each field stays null until CreateParent runs. After that, all of them are set together.
	/// </summary>
	private GameObject m_goSingletonParent;
	private GameObject m_goGround1Parent;
	private GameObject m_goGround2Parent;
	private GameObject m_goGround3Parent;
	private GameObject m_goAir1Parent;
	private GameObject m_goAir2Parent;
	private GameObject m_goAir3Parent;
	private GameObject m_goAirTopParent;
	private GameObject m_goEnemyParent;
	private GameObject m_goEnemyBulletParent;
	private GameObject m_goPlayerParent;
	private GameObject m_goPlayerBulletParent;


	#region Game
	public void Init() {

	}
	
	private void Free() {

	}
	#endregion

	#region 부모 오브젝트 생성

	/// <summary>
	/// Checking only the Singleton parent is enough, because this method creates every parent in
	/// one pass. Each parent is a root object, so its localPosition is its world position.
	/// DontDestroyOnLoad keeps the parents alive across scene loads, like the singletons.
	/// </summary>
	public void CreateParent() {
		if(m_goSingletonParent != null) return;

		m_goSingletonParent	 = new GameObject ("(parent)Singleton");
		m_goSingletonParent.transform.localPosition = Vector3.zero;
		DontDestroyOnLoad(m_goSingletonParent);


		m_goGround1Parent		 = new GameObject ("(parent)GROUND_1");
		// The z values fall from 6 for GROUND_1 down to -4 for AIR_TOP, so each category sits at
		// its own depth.
		m_goGround1Parent.transform.localPosition = new Vector3(0,0,6);
		DontDestroyOnLoad(m_goGround1Parent);

		m_goGround2Parent		 = new GameObject ("(parent)GROUND_2");
		m_goGround2Parent.transform.localPosition = new Vector3(0,0,5);
		DontDestroyOnLoad(m_goGround2Parent);

		m_goGround3Parent		 = new GameObject ("(parent)GROUND_3");
		m_goGround3Parent.transform.localPosition = new Vector3(0,0,4);
		DontDestroyOnLoad(m_goGround3Parent);

		m_goAir1Parent			 = new GameObject ("(parent)AIR_1");
		m_goAir1Parent.transform.localPosition = new Vector3(0,0,3);
		DontDestroyOnLoad(m_goAir1Parent);

		m_goAir2Parent			 = new GameObject ("(parent)AIR_2");
		m_goAir2Parent.transform.localPosition = new Vector3(0,0,2);
		DontDestroyOnLoad(m_goAir2Parent);

		m_goAir3Parent			 = new GameObject ("(parent)AIR_3");
		m_goAir3Parent.transform.localPosition = new Vector3(0,0,1);
		DontDestroyOnLoad(m_goAir3Parent);

		m_goEnemyParent		 = new GameObject ("(parent)ENEMY");
		m_goEnemyParent.transform.localPosition = new Vector3(0,0,0);
		DontDestroyOnLoad(m_goEnemyParent);

		m_goEnemyBulletParent	 = new GameObject ("(parent)ENEMY_BULLET");
		// ENEMY_BULLET sits at -3.5, between PLAYER_BULLET at -3 and AIR_TOP at -4.
		m_goEnemyBulletParent.transform.localPosition = new Vector3(0,0,-3.5f);
		DontDestroyOnLoad(m_goEnemyBulletParent);

		m_goPlayerParent		 = new GameObject ("(parent)PLAYER");
		m_goPlayerParent.transform.localPosition = new Vector3(0,0,-2);
		DontDestroyOnLoad(m_goPlayerParent);

		m_goPlayerBulletParent	 = new GameObject ("(parent)PLAYER_BULLET");
		m_goPlayerBulletParent.transform.localPosition = new Vector3(0,0,-3);
		DontDestroyOnLoad(m_goPlayerBulletParent);

		m_goAirTopParent		 = new GameObject ("(parent)AIR_TOP");
		m_goAirTopParent.transform.localPosition = new Vector3(0,0,-4);
		DontDestroyOnLoad(m_goAirTopParent);
	}

	/// <summary>
	/// This requires CreateParent to have run, because every field is dereferenced without a check.
	/// The values here must match those in CreateParent.
	/// </summary>
	public void ResetParentPosition() {
		m_goSingletonParent.transform.localPosition = Vector3.zero;
		m_goGround1Parent.transform.localPosition = new Vector3(0,0,6);
		m_goGround2Parent.transform.localPosition = new Vector3(0,0,5);
		m_goGround3Parent.transform.localPosition = new Vector3(0,0,4);
		m_goAir1Parent.transform.localPosition = new Vector3(0,0,3);
		m_goAir2Parent.transform.localPosition = new Vector3(0,0,2);
		m_goAir3Parent.transform.localPosition = new Vector3(0,0,1);
		m_goEnemyParent.transform.localPosition = new Vector3(0,0,0);
		m_goEnemyBulletParent.transform.localPosition = new Vector3(0,0,-3.5f);
		m_goPlayerParent.transform.localPosition = new Vector3(0,0,-2);
		m_goPlayerBulletParent.transform.localPosition = new Vector3(0,0,-3);
		m_goAirTopParent.transform.localPosition = new Vector3(0,0,-4);
	}

	#endregion

	/// <summary>
	/// Unlike AttachParent, this does not create the parents, so it returns null before
	/// CreateParent has run. It also returns null for NA.
	/// </summary>
	public GameObject GetHiearchyParent(eParentType eType) {
		switch (eType) {
		case eParentType.SINGLETON:
			return m_goSingletonParent;
		case eParentType.GROUND_1:
			return m_goGround1Parent;
		case eParentType.GROUND_2:
			return m_goGround2Parent;
		case eParentType.GROUND_3:
			return m_goGround3Parent;
		case eParentType.AIR_1:
			return m_goAir1Parent;
		case eParentType.AIR_2:
			return m_goAir2Parent;
		case eParentType.AIR_3:
			return m_goAir3Parent;
		case eParentType.AIR_TOP:
			return m_goAirTopParent;
		case eParentType.ENEMY:
			return m_goEnemyParent;
		case eParentType.ENEMY_BULLET:
			return m_goEnemyBulletParent;
		case eParentType.PLAYER:
			return m_goPlayerParent;
		case eParentType.PLAYER_BULLET:
			return m_goPlayerBulletParent;
		default:
			return null;
		}
	}

	/// <summary>
	/// Setting transform.parent keeps the object's world position, so only its local position
	/// changes relative to the parent.
	/// </summary>
	public GameObject AttachParent(GameObject goObj, eParentType parentType = eParentType.NA) {
		if (m_goSingletonParent == null) {
			CreateParent();
		}
		switch(parentType) {
		case eParentType.SINGLETON:
			goObj.transform.parent = m_goSingletonParent.transform;
			return m_goSingletonParent;
		case eParentType.GROUND_1:
			goObj.transform.parent = m_goGround1Parent.transform;
			return m_goGround1Parent;
		case eParentType.GROUND_2:
			goObj.transform.parent = m_goGround2Parent.transform;
			return m_goGround2Parent;
		case eParentType.GROUND_3:
			goObj.transform.parent = m_goGround3Parent.transform;
			return m_goGround3Parent;
		case eParentType.AIR_1:
			goObj.transform.parent = m_goAir1Parent.transform;
			return m_goAir1Parent;
		case eParentType.AIR_2:
			goObj.transform.parent = m_goAir2Parent.transform;
			return m_goAir2Parent;
		case eParentType.AIR_3:
			goObj.transform.parent = m_goAir3Parent.transform;
			return m_goAir3Parent;
		case eParentType.AIR_TOP:
			goObj.transform.parent = m_goAirTopParent.transform;
			return m_goAirTopParent;
		case eParentType.ENEMY:
			goObj.transform.parent = m_goEnemyParent.transform;
			// Assigning a tag that is not defined in the project's tag list makes Unity throw.
			goObj.tag = "Enemy";
			return m_goEnemyParent;
		case eParentType.ENEMY_BULLET:
			goObj.transform.parent = m_goEnemyBulletParent.transform;
			goObj.tag = "EnemyBullet";
			return m_goEnemyBulletParent;
		case eParentType.PLAYER:
			goObj.transform.parent = m_goPlayerParent.transform;
			goObj.tag = "Player";
			return m_goPlayerParent;
		case eParentType.PLAYER_BULLET:
			goObj.transform.parent = m_goPlayerBulletParent.transform;
			goObj.tag = "PlayerBullet";
			return m_goPlayerBulletParent;
		// For NA, the object is left unparented and untagged, and null is returned.
		default:
			return null;
		}
	}
}
