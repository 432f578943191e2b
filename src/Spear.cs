/*
 * Makes a spear stick where it lands: on the player or any other surface it parents itself to the
 * hit object and drops its Rigidbody, and on meeting another spear it removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spear : MonoBehaviour {

	void Start () {
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("PlayerBody"))
        {
            Instantiate((GameObject)Resources.Load("BloodSplat"), transform.position, transform.rotation);
            this.transform.SetParent(other.transform);
            GetComponent<TrailRenderer>().enabled = false;
            // Removing the Rigidbody stops physics, so the spear follows its new parent's
            // transform; no timed destroy is started here, unlike other surfaces.
            Destroy(GetComponent<Rigidbody>());
        }
        else if (other.collider.CompareTag("Spear"))
        {
            Destroy(gameObject);
        }
        else
        {
            this.transform.SetParent(other.transform);
            GetComponent<TrailRenderer>().enabled = false;
            Destroy(GetComponent<Rigidbody>());
            // Spears stuck in scenery are removed after 10 seconds.
            StartCoroutine(DestroyLater());
        }
    }
    IEnumerator DestroyLater()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
}
