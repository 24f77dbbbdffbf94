/*
 * Component exposing one public WheelCollider reference; it adds no behavior of its own.
 */
using UnityEngine;

public class AIWheelScript : MonoBehaviour {

	public WheelCollider myWheelCollider;
	
}
