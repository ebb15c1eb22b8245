using UnityEngine;

/// <summary>
/// The static flag is shared by every instance, so the last enter or exit from any sensor wins. An exit
/// clears it only when nothing else is still inside that sensor.
/// </summary>
public class SensorRearScript : MonoBehaviour {

	public static bool Triggered;
	int inside;
	void Start () {
		Triggered = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		inside++;
		Triggered = true;
	}
	void OnTriggerExit(Collider other) {
		inside--;
		Triggered = inside > 0;
	}
}
