/*
 * Moves an object in along x, stops, and releases a set number of Walker prefabs at intervals. It
 * then moves back out and destroys itself. Update runs a Mode state machine. Arrive adds Speed per
 * second until the local x drops below 0, so it only ends when Speed is negative. Stop spawns a
 * walker every SpawnTime seconds up to Walkers. GoBack subtracts Speed until the local x passes
 * 15. Each Walker reports completion by raising WalkersDone through the static Instance.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

    /// <summary>
    /// Set in Start. Walker increments WalkersDone through it.
    /// </summary>
    public static Trap Instance;

    public GameObject Walker;
    public Transform biznessPoint;

    public float Speed;
    public int Walkers = 10;
    public float SpawnTime = 1.5f;

    private Mode mode;

    private float timer;
    private int walkers;
    public int WalkersDone;
    private float newTimer;
	// Use this for initialization
	void Start () 
    {
        Instance = this;

        // The trap runs only offline. Any peer type other than Disconnected destroys it.
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	    switch (mode)
	    {
	        case Mode.Arrive:
	            animation.Play("Default Take");
	            // Play runs every frame, but once newTimer exceeds 0.1 s the clip is stopped right
	            // after. So it only advances during the first tenth of a second.
	            if (newTimer > 0.1f)
	            {
                    animation.Stop();
	            }
	            else 
	            {
	                newTimer += Time.deltaTime;
	            }
	            transform.position += new Vector3(Speed*Time.deltaTime, 0, 0);
	            if (transform.localPosition.x < 0)
	            {
	                mode = Mode.Stop;
                    // Restarts the clip for the stopped phase.
                    animation.Play("Default Take");  
	            }
	            break;
            case Mode.Stop:
	            // timer resets after passing SpawnTime. With SpawnTime 1.5 and Walkers 10, the
	            // last walker appears after roughly 15 s.
	            if (timer > SpawnTime)
	            {
	                timer = 0;
	                if (walkers < Walkers)
	                {
	                    SpawnWalker();
	                }
	            }
	            else
	            {
	                timer += Time.deltaTime;
	            }
	            // Each Walker raises WalkersDone when it leaves. Once the count reaches Walkers,
	            // the clip plays backwards at triple speed, starting from its end.
	            if (WalkersDone >= Walkers)
	            {
                    mode = Mode.GoBack;
                    animation["Default Take"].speed = -3;
                    animation["Default Take"].time = animation["Default Take"].length ;
                    animation.Play("Default Take");
	            }
	            break;
            case Mode.GoBack:
	            transform.position -= new Vector3(Speed*Time.deltaTime, 0, 0);
                if (transform.localPosition.x > 15)
                {
                    Destroy(gameObject);
                }
	            break;
	    }
	}

    public void SpawnWalker()
    {
        // Counts spawns so that the Stop phase stops spawning at Walkers.
        walkers++;
        Instantiate(Walker, biznessPoint.position, Walker.transform.rotation);
    }
}
