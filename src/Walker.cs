/*
 * Moves a spawned figure along +x, then diagonally upward, and finally destroys it while raising
 * Trap.Instance.WalkersDone. The turning points depend on Selector.SelectedPlane. Value 2 uses
 * -1.7 and -0.3, and any other value uses -1.95 and -0.5.
 */
using UnityEngine;

public class Walker : MonoBehaviour {

    private WalkMode mode;
    public float Speed;

	void Start () 
    {
        animation.Play("WalkTo");
    }

	void Update () 
    {
	    switch (mode)
	    {
	        case WalkMode.Walk:
	            transform.position += new Vector3(Speed*Time.deltaTime, 0, 0);
	            // Restarts the walk clip whenever it finishes, so the walk loops for the whole
	            // phase.
	            if (!animation.isPlaying)
	            {
                    animation.Play("WalkTo");
	            }
	            Debug.Log(transform.position.x);
	            // The walk phase checks world x, while the climb phase below checks local x.
	            if (transform.position.x > (Selector.SelectedPlane != 2 ? -1.95f : -1.7f))
	            {
	                mode = WalkMode.Up;
                    animation.Stop();
	            }
	            break;
            case WalkMode.Up:
	            // The climb moves at half Speed in x and a third of Speed in y.
	            transform.position += new Vector3(Speed/2*Time.deltaTime, Speed/3*Time.deltaTime,0);
                if (!animation.isPlaying)
                {
                    animation.Play("UpTo");
                }
                if (transform.localPosition.x > (Selector.SelectedPlane != 2 ?  - 0.5f : -0.3f))
                {
                    Destroy(gameObject);
                    // Destroy takes effect at the end of the frame, so this count update still
                    // runs.
                    Trap.Instance.WalkersDone++;
                }
	            break;
	    }
	}
}
