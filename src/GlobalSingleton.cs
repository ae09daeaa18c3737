using UnityEngine;

public class GlobalSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static bool m_bDestroy = false;		// 수퍼 싱글톤에만 해당하는 체크 조건. true 값이면 null 값을 던져줌. 게임 종료 시 instance에 접근하는 것을 막기 위한 flag임. 
	private static object m_oLock = new object();
	private static T m_cT = null;
	public static T Instance {
		get {
			//While GUI and Sound autogenerates it seems that after application quit it wants to create
			//the instance again which is a bug. I only want to allow instance creation
			//if the game is running not quiting.
			if (m_bDestroy) {
				Debug.LogWarning ("[global singleton] Instance '" +typeof (T) +"' already destroyed on application quit."	+ " Won't create again - returning null.");
				return null;
			} else {
				lock (m_oLock) {
					if (m_cT == null) {
						//The 'T' instance is the instance of the Singleton class which extends GlobalSingleton
						m_cT = (T)FindObjectOfType (typeof(T));

						if (FindObjectsOfType (typeof(T)).Length > 1) {
							Debug.LogError ("[global singleton] Something went really wrong " +" - there should never be more than 1 singleton!" + " Reopenning the scene might fix it.");
							return m_cT;
						} else if (m_cT == null) {
							//Create new instance of type 'T' which extends GlobalSingleton
							GameObject singleton = new GameObject();
							m_cT = singleton.AddComponent<T>();
							singleton.name = "(global singleton) "+ typeof(T);

							//make instance persistent even if scene changes
							DontDestroyOnLoad (singleton);
							HierarchyParent.Instance.AttachParent(singleton, eParentType.SINGLETON);
						}
					}
					return m_cT;
				}
			}
		}
	}
	
	public virtual void Start () {}
	public virtual void OnDestroy() {
		m_bDestroy = true;
	}

	public static bool GetDestroy() {
		return m_bDestroy;
	}
}
