// Stand-ins for the two vehicle assets that the scripts read: the car's dashboard and the
// motorcycle. The host sets their values as the vehicle drives.
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour
{
	public int Gear;
	public float KMH;
}

public class RMCRealisticMotorcycleController : MonoBehaviour
{
	public float Speed;
}
