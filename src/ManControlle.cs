/*
 * Reports the rider's trigger contacts to the PlayerController on the MainCamera-tagged object.
 * Leaving a COM-tagged volume counts as a loss, mines explode and update a quest, points move the
 * checkpoint, and barrels start moving.
 */
using UnityEngine;

public class ManControlle : MonoBehaviour 
{
	private PlayerController playerController;

	void Start () 
	{
		playerController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PlayerController>();
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag ("COM")) {
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerController> ().Loose (gameObject);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Mine")) {
			other.GetComponent<MineController> ().SpawnExplosion ();
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerController> ().ChekMineQuest ();
		}
		if (other.CompareTag ("Point")) {
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerController> ().ChangeChekpoint ();
		}
		if (other.CompareTag ("Barrel"))
		{
			other.GetComponentInParent<BarrelController>().StartMove();
		}
	}

	/// <summary>
	/// Uses the controller cached in Start, so this must not be called before Start has run.
	/// </summary>
	public void Avoid()
	{
		playerController.ChekForAvoidCannon ();
	}
}
