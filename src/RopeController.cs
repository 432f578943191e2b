/*
 * When the player's body touches this rigidbody, a FixedJoint on the player's side ties them
 * together, a blood splat spawns and the hook is reported to the PlayerController.
 */
using UnityEngine;

public class RopeController : MonoBehaviour {

    FixedJoint joint;
	void Start () {
        // GetComponentInParent searches the Player object and its ancestors; if it finds nothing,
        // the collision adds a joint to the parent instead.
        joint = GameObject.FindGameObjectWithTag("Player").GetComponentInParent<FixedJoint>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("PlayerBody"))
        {
            if (joint != null)
            {
                joint.connectedBody = GetComponent<Rigidbody>();
                // Infinite break force keeps the joint from snapping under any load.
                joint.breakForce = Mathf.Infinity;
            }
            else
            {
                joint = GameObject.FindGameObjectWithTag("Player").transform.parent.gameObject.AddComponent<FixedJoint>();
                joint.connectedBody = GetComponent<Rigidbody>();
                joint.breakForce = Mathf.Infinity;
            }
            if (GetComponentInParent<BobRotator>())
            {
                // Changes the speed of a BobRotator on this object or an ancestor, when one
                // exists.
                GetComponentInParent<BobRotator>().speed = 50;
            }
            Instantiate((GameObject)Resources.Load("BloodSplat"), other.transform.position, other.transform.rotation);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PlayerController>().ChekHookedQuest();
        }
    }
}
