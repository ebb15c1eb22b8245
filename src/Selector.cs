/*
 * SelectOne records this object's Number in the static SelectedPlane and raises Selected, but only
 * in selection mode. Select activates that entry of objs and parents CameraLink to it, lifting it
 * 3 units.
 */
using UnityEngine;

public class Selector : MonoBehaviour {

	public static int SelectedPlane;
	public GameObject[] objs;
	public int Number;
	public static bool Selected;
	public bool SelectionMode;
	void Start () {
	
	}
	void Update () {
	
	}
	public void SelectOne() {
		if(SelectionMode) {
			SelectedPlane = Number;
			Selected = true;
		}
	}
	public void OnMouseDown() {
		SelectOne();
	}
	public void Select() {
		GameObject go = objs[SelectedPlane];
		go.SetActive(true);
		GameObject.Find("CameraLink").transform.parent = go.transform;
		GameObject.Find("CameraLink").transform.position += new Vector3(0,3,0);
	}
}
