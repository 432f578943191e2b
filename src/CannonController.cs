/*
 * Aims a two-axis cannon at a point ahead of the Player-tagged object and fires projectiles on a
 * random timer. Update recomputes the aim each frame from the RCC dashboard's speed and gear, and
 * Attack fires, picks a new delay and restarts itself.
 */
using UnityEngine;
using System.Collections;

public class CannonController : MonoBehaviour 
{
	public Transform XRotator;
	public Transform YRotator;
	public Transform gun;

	private Vector3 _target;

	public bool startFire;
	public float attackSpeed;
	public GameObject yard;

	private AudioSource audio;

	public RCCDashboardInputs speedmetr;

	private Transform target;

	public bool cross;
	public float upMultiply;

	void Start()
	{
		speedmetr = GameObject.FindGameObjectWithTag("RCC").GetComponent<RCCDashboardInputs>();
		target = GameObject.FindGameObjectWithTag("Player").transform;
		audio = GetComponent<AudioSource>();
		StartCoroutine (Attack ());
	}

	void Update ()
	{
		// Leads the target by KMH/6 along its facing, or behind it in reverse: at 60 km/h the aim
		// is 10 units ahead.
		if(speedmetr.Gear > -1)
			_target = target.position + target.forward*speedmetr.KMH/6;
		else
			_target = target.position - target.forward*speedmetr.KMH/6;

		if(cross)
			_target = _target + Vector3.up/upMultiply;
		
		Quaternion _lookAt = Quaternion.LookRotation(_target - XRotator.position);
		// XRotator takes only the pitch and YRotator only the yaw; each keeps its other angles.
		XRotator.rotation = Quaternion.Euler(_lookAt.eulerAngles.x, XRotator.eulerAngles.y, XRotator.eulerAngles.z);
		YRotator.rotation = Quaternion.Euler(YRotator.eulerAngles.x, _lookAt.eulerAngles.y, YRotator.eulerAngles.z);
	}

	IEnumerator Attack()
	{
		yield return new WaitForSeconds(attackSpeed);
		audio.Play();
		var _yard = Instantiate(yard, gun.position, gun.rotation);
		if(cross)
			_yard.GetComponent<Rigidbody>().AddForce(_yard.transform.forward * 2000 + Vector3.up*6 , ForceMode.Impulse);
		else
			_yard.GetComponent<Rigidbody>().AddForce(_yard.transform.forward * 21000 + Vector3.up*900 , ForceMode.Impulse);
		// The int overload gives a delay of 2, 3 or 4 seconds.
		attackSpeed = Random.Range(2,5);
		StartCoroutine (Attack ());
	}
}
