using UnityEngine;

public class Boss_06Effect : MonoBehaviour {

	[SerializeField]
	private Animator m_anim;

	[SerializeField]
	private Animator m_anim_back;

	public GameObject backObj;

	public Animator Anim
	{
		get { return m_anim; }
	}

	public Animator AnimBack
	{
		get { return m_anim_back; }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
