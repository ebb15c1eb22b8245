using UnityEngine;
public class CabView : MonoBehaviour
{
	public Transform CameraLink;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Snaps onto CameraLink, follows it as a child, then sits 2.25 units lower.
	/// </summary>
	public void Attach()
	{
		transform.position += CameraLink.position - transform.position;
		transform.parent = CameraLink.transform;
		transform.position -= new Vector3(0, 2.25f, 0);
	}
	
	public void Detach()
	{
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnGUI()
	{
	}
}
