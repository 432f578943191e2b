using UnityEngine;

/// <summary>
/// The holder a rope hangs from: it turns about its own Y axis at speed degrees a second.
/// </summary>
public class BobRotator : MonoBehaviour 
{
	public float speed;

	void Update () 
	{
		transform.Rotate (new Vector3 (0, speed * Time.deltaTime, 0));
	}
}
