/*
 * Each frame writes the raw Vertical and Horizontal axis values and button states as four text
 * lines into LeftUpText.
 */
using UnityEngine;

public class testScript : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
		UserInterface.instance.LeftUpText = "Vertical: " + Input.GetAxis("Vertical") + "\n" + "Horizontal: " + Input.GetAxis("Horizontal") + "\n" +
						"VB: " + Input.GetButton("Vertical") + "\n" + "HB: " + Input.GetButton("Horizontal");

	}
}
