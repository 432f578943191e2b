/*
 * Each frame, spins this part about local Z by a fifth of the motorcycle's speed, or holds pedals
 * at zero Z.
 */
using UnityEngine;

public class PedalRotatotr : MonoBehaviour 
{
	public bool pedal;
	public RMCRealisticMotorcycleController troller;

	void Start () 
	{
	
	}

	void Update () 
	{
		if (!pedal) {
			transform.Rotate (new Vector3 (0, 0,troller.Speed/5));
		} else {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, 0);
		}
	}
}
