using UnityEngine;

public class Rotator2 : MonoBehaviour 
{
	public float Speed;

	public Transform Center;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins about its renderer's bounds center at Speed degrees per second.
		transform.RotateAround(renderer.bounds.center, transform.up, Speed* Time.deltaTime);
	}
}
