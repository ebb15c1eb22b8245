using UnityEngine;

/// <summary>
/// The static flag is shared by every instance, so the last enter or exit from any sensor wins.
/// </summary>
public class SensorFrontUpScript : MonoBehaviour {

	public static bool Triggered;
	void Start () {
		Triggered = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		Triggered = true;
	}
	void OnTriggerExit(Collider other) {
		Triggered = false;
	}
}
