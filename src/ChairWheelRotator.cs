using UnityEngine;

public class ChairWheelRotator : MonoBehaviour 
{
	public Transform frontWheel;

	private Transform Wheel;

	void Start () 
	{
		Wheel = transform.GetChild (0).GetComponent<Transform> ();
	}

	void Update () 
	{
		// Copies only the front wheel's world X angle into the child's local rotation, with Y and
		// Z forced to zero.
		Quaternion _rot1 = Quaternion.Euler (new Vector3(frontWheel.eulerAngles.x,0,0));

		Wheel.localRotation = _rot1;
	}
}
