// Stand-in for the car's vehicle-physics controller: it only keeps what the steering wheel gives it.
using UnityEngine;

public class VehicleControl : MonoBehaviour {
	/// <summary>-1 full left to 1 full right.</summary>
	public float steer;
	/// <summary>The wheel's ±270 degrees give a steer of ±1.</summary>
	public float steerDivider = 270;
}
