using UnityEngine;

public class BarrelController : MonoBehaviour 
{
	public float speed;

	private bool move;

	public void StartMove()
	{
		move = true;
	}

	void Update () 
	{
		// Once started the barrel keeps rolling along its forward axis.
		if (move)
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
	}
}
