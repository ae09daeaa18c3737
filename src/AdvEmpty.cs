/*
 * Component with no members, added to objects just as a marker.
 */
using UnityEngine;

public class AdvEmpty : MonoBehaviour
{
}
