/*
 * Spawns the assigned explosion prefab at this mine's position and rotation.
 */
using UnityEngine;

public class MineController : MonoBehaviour 
{
	public GameObject explosion;

	void Start () 
	{
	
	}
	
	public void SpawnExplosion()
	{
		Instantiate (explosion, transform.position, transform.rotation);
	}
}
