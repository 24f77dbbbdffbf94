/*
 * Only holds inspector-set braking values, a flag and a car reference.
 */
using UnityEngine;

public class BreakingSectorScript : MonoBehaviour
{
	public float maxBreakTorque;
	public float minCarSpeed;
	public bool entered;
	public AICarScript aiCarScript;
}
