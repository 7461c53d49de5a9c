/*
 * Turns this camera each frame, after movement, to face the tagged vehicle.
 */
using UnityEngine;

public class FinishCamera : MonoBehaviour 
{
	private GameObject target;

	void OnEnable()
	{
		target = GameObject.FindGameObjectWithTag("Vehicle");
	}
	
	void LateUpdate()
	{
		transform.LookAt(target.transform);
	}
}
