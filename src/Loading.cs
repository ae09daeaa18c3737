/*
 * Init shows the marion object for character id 0 and grutan for any other id, resets fTime and
 * then activates the loaing object.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	#region def
	[SerializeField] GameObject marion		= null;
	[SerializeField] GameObject grutan		= null;
	[SerializeField] GameObject loaing		= null;
	float fTime								= 0f;
	#endregion def

	public void Init()
	{
		marion.SetActive( false );
		grutan.SetActive( false );
		if( UserData.PlayCharaInfo.CharaId == 0 ){
			marion.SetActive( true );
		}
		else{
			grutan.SetActive( true );
		}
		fTime								= 0f;

		loaing.SetActive( true );
	}

	void Update ()
	{

	}
}
