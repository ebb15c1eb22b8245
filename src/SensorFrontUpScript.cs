using UnityEngine;

/// <summary>
/// The static flag is shared by every instance, so the last enter or exit from any sensor wins. An exit
/// clears it only when nothing else is still inside that sensor. Networked planes, which never crash a plane,
/// are not counted.
/// </summary>
public class SensorFrontUpScript : MonoBehaviour {

	public static bool Triggered;
	int inside;
	void Start () {
		Triggered = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("networkPlane"))
			return;
		inside++;
		Triggered = true;
	}
	void OnTriggerExit(Collider other) {
		if (other.CompareTag("networkPlane"))
			return;
		inside--;
		Triggered = inside > 0;
	}
}
