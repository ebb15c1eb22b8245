// A small replacement for SmoothFollow, the Standard Assets camera script, written from its callers (not its code):
// it keeps its object behind and above the target and turns it to look at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	float distance = 10.0f;
	float height = 5.0f;

	void LateUpdate()
	{
		if (target == null) return;
		Vector3 behind = Quaternion.Euler(0, target.eulerAngles.y, 0) * new Vector3(0, 0, -distance);
		transform.position = target.position + behind + new Vector3(0, height, 0);
		transform.LookAt(target);
	}
}
