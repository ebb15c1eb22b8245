using UnityEngine;

public class GroundTriggerScript : MonoBehaviour 
{
	/// <summary>
	/// Static state is shared by every instance, so the latest enter or exit from any trigger wins.
	/// </summary>
	public static bool Triggered;
	public static Collider collider;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter(Collider other)
	{
		Triggered = true;
		collider = other;
	}
	
	void OnTriggerExit(Collider other)
	{
		Triggered = false;
		collider = null;
	}
}
