using UnityEngine;

public class GMSwitch : GMBase {
	// TODO fill
}
