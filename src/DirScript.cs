using UnityEngine;

public class DirScript : MonoBehaviour {
		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 	// Finds airdrome2 by name every frame, so that object must exist.
	 	transform.LookAt(GameObject.Find("airdrome2").transform);
	}
}
