using UnityEngine;

public class Locator : MonoBehaviour {
	
	public Transform Point;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Re-aims every frame so the marker keeps facing Point.
		transform.LookAt(Point);
	}
}
