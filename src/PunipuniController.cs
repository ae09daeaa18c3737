using UnityEngine;

public class PunipuniController : MonoBehaviour {

	public static void setOffTouch(bool flg) {} // TODO fill
}
