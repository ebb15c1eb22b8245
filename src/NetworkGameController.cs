/*
 * Lets the local player pick one of three aircraft by tapping a third of the screen. The chosen
 * aircraft is spawned over the network and handed to the camera and movement code. The first click
 * network-instantiates the matching entry of airs at InstancePosition and stores its
 * MoveAirplaneScript in the static Instance. It also points SmoothFollow at the aircraft's
 * transform and sets planeSelected, so no buttons are drawn afterwards.
 */
using UnityEngine;

public class NetworkGameController : MonoBehaviour 
{
    public GameObject[] airs;
    public Vector3 InstancePosition;

    public SmoothFollow sf;

    private bool planeSelected = false;

    private GUIStyle style;

    private Rect button1;
    private Rect button2;
    private Rect button3;

    private void Start()
    {
        // The three buttons split the width into thirds at full height, so each tap lands in
        // exactly one of them.
        button1 = new Rect(0, 0, Screen.width * 0.33f, Screen.height);
        button2 = new Rect(Screen.width * 0.33f, 0, Screen.width * 0.33f, Screen.height);
        button3 = new Rect(Screen.width * 0.66f, 0, Screen.width * 0.33f, Screen.height);

        // A default GUIStyle has no background, so the buttons are invisible hit areas over the
        // scene.
        style = new GUIStyle();
    }

    private void OnGUI() 
    {
        if (!planeSelected)
        {
            if (GUI.Button(button1, string.Empty, style))
            {
                // Uses network group 0. The three buttons index airs from 0 to 2, so the array
                // needs at least three prefabs.
                GameObject air = (GameObject)Network.Instantiate(airs[0], InstancePosition, Quaternion.identity, 0);
                MoveAirplaneScript.Instance = air.GetComponent<MoveAirplaneScript>();
                sf.target = air.transform;

                planeSelected = true;
            }

            if (GUI.Button(button2, string.Empty, style))
            {
                GameObject air = (GameObject)Network.Instantiate(airs[1], InstancePosition, Quaternion.identity, 0);
                MoveAirplaneScript.Instance = air.GetComponent<MoveAirplaneScript>();
                sf.target = air.transform;

                planeSelected = true;
            }

            if (GUI.Button(button3, string.Empty, style))
            {
                GameObject air = (GameObject)Network.Instantiate(airs[2], InstancePosition, Quaternion.identity, 0);
                MoveAirplaneScript.Instance = air.GetComponent<MoveAirplaneScript>();
                sf.target = air.transform;

                planeSelected = true;
            }
        }
    }
}
