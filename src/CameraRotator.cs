using UnityEngine;

/// <summary>
/// Runs a one-shot roll about local Z: out to Angle one way, back past centre to Angle the other
/// way, then back to zero, then stops.
/// </summary>
public class CameraRotator : MonoBehaviour {

	public float Speed = 0.5f;
	public float Angle = 2.0f;
	public float Treshold = 1f;
	bool enable = false;
	int mode = 0;

	void Start () {
	}
	
	void Update () {
		if (!enable) return;

		switch (mode) {
		case 1: 
			transform.RotateAroundLocal(Vector3.forward, -Speed * Time.deltaTime);

			// Euler z wraps to near 360 for small negative angles; with Angle 2 the switch happens
			// once z drops below 358.
			if (transform.rotation.eulerAngles.z < 360f - Angle) {
				mode = 2;
			}
			break;

		case 2:
			transform.RotateAroundLocal(Vector3.forward, Speed * Time.deltaTime);

			Vector3 euler = transform.rotation.eulerAngles;

			// Values under 180 mean the roll has crossed back past zero to the positive side.
			if (euler.z < 180 && euler.z > Angle) {
				mode = 3;
			}

			break;

		case 3:
			// Stops once z reaches zero or wraps above 180.
			if (transform.rotation.eulerAngles.z > 0f && transform.rotation.eulerAngles.z < 180) {
				transform.RotateAroundLocal(Vector3.forward, - Speed * Time.deltaTime);
			}
			else {
				mode = 4;
			}
			break;

		case 4: 
			enable = false;
			break;
		}
	}

	public void Rotate() {
		enable = true;
		mode = 1;
		iPhoneUtils.Vibrate ();
	}
}
