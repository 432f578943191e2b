/*
 * Tells the PlayerController on the MainCamera-tagged object when this object's joint breaks.
 */
using UnityEngine;

public class JointBraker : MonoBehaviour 
{
	void OnJointBreak(float breakForce)
	{
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerController>().BreakJoint();
	}
}
