using UnityEngine;

public class TrailerMove : MonoBehaviour {

    public float speed;
	void Start () {
	}

    void Update()
    {
        // Translate uses local space: moves along local z at speed units a second.
        transform.Translate(new Vector3(0f,0f, speed * Time.deltaTime));
    }
}
