using UnityEngine;

public class TrailerMove : MonoBehaviour {

    public float speed;
	void Start () {
	}

    void Update()
    {
        // Translate uses local space, so the step along local z scales with the current world z
        // times speed, every frame.
        transform.Translate(new Vector3(0f,0f, transform.position.z) *speed);
    }
}
