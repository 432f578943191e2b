using UnityEngine;

public class ChairWheelRotator : MonoBehaviour 
{
	public Transform frontWheel;

	private Transform Wheel;

	void Start () 
	{
		Wheel = transform.GetChild (0);
	}

	void Update () 
	{
		// Copies only the front wheel's world X angle into the child's local rotation, with Y and
		// Z forced to zero. The angle is read from the wheel's axes, as eulerAngles.x folds back
		// within 90 degrees.
		Wheel.localRotation = Quaternion.Euler (new Vector3(Mathf.Atan2 (-frontWheel.forward.y, frontWheel.up.y) * Mathf.Rad2Deg,0,0));
	}
}
