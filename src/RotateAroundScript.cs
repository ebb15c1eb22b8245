/*
 * Each frame orbits this object around RotatePoint's position, about RotateVector, at Speed
 * degrees per second.
 */
using UnityEngine;

public class RotateAroundScript : MonoBehaviour
{
	public Transform RotatePoint;
	public float Speed = 1.0f;
	public Vector3 RotateVector = Vector3.up;
	
	
	void Start ()
	{
	}
	
	void Update ()
	{
		transform.RotateAround (RotatePoint.position, RotateVector, (Speed * Time.deltaTime));
	}
}
