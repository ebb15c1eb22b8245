using UnityEngine;

public class Rotator1 : MonoBehaviour 
{
	public float Speed;

	public Transform Center;
    public static Rotator1 Instance;
	// Use this for initialization
	void Start () 
	{
        Instance = this;	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Orbits Center about its own up axis at Speed degrees per second. The plane writes Speed
		// each step.
		transform.RotateAround(Center.position, transform.up, Speed* Time.deltaTime);
	}
}
