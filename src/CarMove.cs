/*
 * Spins this object about its local X axis at 350 degrees per second.
 */
using UnityEngine;

public class CarMove : MonoBehaviour {
		
	void Update () {
		transform.Rotate(Vector3.right * 350f * Time.deltaTime);
	}
}
