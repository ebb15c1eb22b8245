using UnityEngine;

public class Circle : MonoBehaviour {

	public bool LastCircle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Any object entering the last ring starts RotateToFloor. Only objects other than airdrome1,
	/// air_terminal and Plane remove the ring.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(LastCircle)
		{
			MoveAirplaneScript.Instance.RotateToFloor = true;
		}
		if(other.gameObject.name != "airdrome1" && other.gameObject.name != "air_terminal" && other.gameObject.name != "Plane")
		{
			Destroy(gameObject);
		}
	}
}
