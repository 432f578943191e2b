/*
 * Detects a near miss: the object tracks its distance to the player, and the first time that
 * distance is found growing after it was 7 units or less, it calls Avoid on the player's
 * ManControlle. A collision with the player body stops the check, so a hit never counts as
 * avoided. The object is destroyed 5 seconds after Start either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YardDestroyer : MonoBehaviour {

    ManControlle man;
    float first;
    float second;
    /// <summary>
    /// Set once the object is seen receding, whether or not Avoid was called, so each object
    /// reports at most once.
    /// </summary>
    bool checkDone;
    bool hitPlayer;
    float sec = 0.05f;
    
	void Start () {
        man = GameObject.FindGameObjectWithTag("Player").GetComponent<ManControlle>();
        first = Vector3.Distance(transform.position, man.transform.position);
        StartCoroutine(DestroyLater());
    }

    void Update()
    {
        if (!checkDone && !hitPlayer)
        {
            // first holds the latest distance, from the spawn on; every 0.05 s second is compared
            // against it to tell whether the object is approaching or receding.
            sec -= Time.deltaTime;
            if (sec <= 0)
            {
                second = Vector3.Distance(transform.position, man.transform.position);
                if (second > first)
                {
                    // Example: 6.5 on the previous frame and 6.9 now means it came within 7 and is
                    // moving away, so Avoid counts it; 9 then 9.4 ends the check without counting.
                    if (first <= 7)
                    {
                        man.Avoid();
                        checkDone = true;
                    }
                    else
                    {
                        checkDone = true;
                    }
                }
                first = second;
                sec = 0.05f;
            }
            else
            {
                // Refreshing first every frame means the tick compares the last frame's distance
                // with this frame's, a one-frame gap rather than 0.05 s.
                first = Vector3.Distance(transform.position, man.transform.position);
            }
        }
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("PlayerBody"))
        {
            hitPlayer = true;
        }
    }
    IEnumerator DestroyLater()
    {
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}
