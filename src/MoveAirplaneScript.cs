/*
 * Flies the player's airplane with per-step rules. Each FixedUpdate either runs the local flight
 * model or, for a networked copy owned elsewhere, eases the transform toward the pose last
 * received through OnSerializeNetworkView. The local model reads stick and throttle flags from
 * ControlScript and ground contact from the static GroundTriggerScript state, then turns the plane
 * by Euler-angle rules, changes speed, and moves it forward and up by amounts derived from speed.
 * Contacts pass through MakeCollision or OnCollisionEnter to GoodCollision, which ends the game as
 * a win, or BadCollision, which ends it as a crash and spawns Explosion. Once gameover is 1, the
 * update only slows the plane and rolls it along the ground.
 */
using UnityEngine;

public class MoveAirplaneScript : MonoBehaviour {

    public int CirclesTotal = 5;
	public GameObject Explosion;
	public int CirclesNow;
	public static MoveAirplaneScript Instance;
	
	/// <summary>
	/// Seconds between restarts of the takeoff sound while throttling on the ground. The first
	/// frame plays the sound, later frames add to speedUpTimer, and once it passes 8 the played
	/// flag is cleared so the next frame plays it again. speedUpTime2 does the same for the
	/// airborne engine sound.
	/// </summary>
	float speedUpTime = 8.0f;
	float speedUpTime2 = 1.5f;

	public float airplaneangley;
	float crashforce;
	float rotationx, rotationy, rotationz;
	float positionx, positiony, positionz;
	/// <summary>
	/// 0 while flying. Any win or crash sets it to 1, which switches SelfUpdate to the ground-roll
	/// branch.
	/// </summary>
	public int gameover;
	/// <summary>
	/// Forward movement per second is speed / 20, so a speed of 30 covers 1.5 units a second.
	/// </summary>
	public float speed;
	public float MinFlySpeed = 15.0f;
	public float MaxSpeed = 30.0f;
	public float FlyCoeff = 3.0f;
	public float SpeedCoeff = 5.0f;
	/// <summary>
	/// Climb rate worked out from speed. It is applied before it is recomputed, so each step climbs
	/// by the previous step's value.
	/// </summary>
	float uplift;
	float pseudogravitation;
	
	/// <summary>
	/// Yaw factor in -1..1 taken from the current roll; rightleftsoftabs is its magnitude and damps
	/// further roll input.
	/// </summary>
	float rightleftsoft;
	float rightleftsoftabs;
	
	/// <summary>
	/// Both values come from pitch. divesalto weakens pull-up input, and diveblocker weakens roll
	/// input.
	/// </summary>
	float divesalto;
	float diveblocker;
	
	public float MinX;
	public float MaxX;
	public float MinZ;
	public float MaxZ;
	
	public bool OnGround = true;
    float speedUpTimer = 0.0f;
    float speedUpTimer2 = 0.0f;
    /// <summary>
    /// Height that the landed plane is held at. It starts at 0 and is set to the plane's height
    /// when a win is first registered.
    /// </summary>
    float groundLvl = 0.0f;
		
	void Start()
    {
		// Only this player's plane, or any plane offline, owns Instance, as in FixedUpdate.
		if (networkView != null && networkView.isMine || Network.peerType == NetworkPeerType.Disconnected)
			Instance = this;
		// Cached for FixedUpdate and serialization. FixedUpdate reads nView.isMine only after
		// checking networkView for null.
		nView = networkView;
		tform = transform;
	}

    /// <summary>
    /// These flags mark that a looping sound was started. They are cleared when the matching timer
    /// runs out, so the sound can play again.
    /// </summary>
    private bool played = false;
    private bool played2 = false;
    private NetworkView nView;
    /// <summary>
    /// Latest pose read from the stream, which NetworkUpdate eases toward.
    /// </summary>
    private Vector3 receivedPosition = new Vector3();
    private Quaternion receivedRotation = new Quaternion();
    private Transform tform;
	
	void WriteInfo()
	{
		// Publishes speed as a fraction of MaxSpeed; for example, 15 out of 30 gives 0.5.
		Rotate1.Instance.currentValue = speed / MaxSpeed;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
        // && binds tighter than ||, so an offline game always runs SelfUpdate.
        if (networkView != null && nView.isMine || Network.peerType == NetworkPeerType.Disconnected)
        {
            SelfUpdate();
        }
        else
        {
            NetworkUpdate();
        }
	}

    /// <summary>
    /// The order matters here. The end-of-game branch returns before any flight rule runs, and
    /// ground collisions are checked before input is read, so a crash in this step skips the flight
    /// block.
    /// </summary>
    private void SelfUpdate()
    {
        // The plane counts as airborne once its y is above groundLvl - 3. Nothing in this method
        // sets the flag back to true.
        if (transform.position.y + 3 > groundLvl && OnGround)
        {
            OnGround = false;
        }

        // While a scene object with this name prefix plus the selected plane index exists, the
        // whole flight update stops.
        if (GameObject.Find("viezdnoi trapfbx" + Selector.SelectedPlane) != null)
            return;

        // Rotator1 sets Instance in its own Start, so the value stays null until one exists. The
        // speed becomes its turn rate in degrees per second.
        if (Rotator1.Instance != null)
        {
            Rotator1.Instance.Speed = speed;
        }

        WriteInfo();

        // In this branch the plane brakes at 100 per second while speed is above 5. For example,
        // 30 drops to 5 in about 0.25 s. The plane keeps creeping forward at speed / 20.
        if (gameover == 1)
        {
            RotateToFloor = false;
            if (transform.rotation.x > 0)
                transform.Rotate(new Vector3(-transform.rotation.x, 0, 0));
            // The heading snaps to airdrome2's yaw plus 90 only when it is more than 5 degrees
            // off. This happens once, because rotated is never cleared.
            if (Mathf.Abs(transform.rotation.eulerAngles.y - GameObject.Find("airdrome2").transform.rotation.eulerAngles.y - 90) > 5 && !rotated)
            {
                transform.Rotate(new Vector3(0, GameObject.Find("airdrome2").transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y + 90, 0));
                rotated = true;
            }
            if (speed > 5)
                speed -= 100 * Time.deltaTime;
            transform.Translate(0, 0, (speed / 20) * Time.deltaTime);
            rigidbody.freezeRotation = true;
            if (transform.position.y < groundLvl)
            {
                // Subtracting a negative gap lifts the plane back to exactly groundLvl.
                transform.position -= new Vector3(0, transform.position.y - groundLvl, 0);
            }
            return;
        }

        // Circle sets this flag when its LastCircle is entered. Pitch then eases toward level at 1
        // degree per second, and speed falls by 1 per second.
        if (RotateToFloor)
        {
            if (transform.rotation.eulerAngles.x > 0 && transform.rotation.eulerAngles.x < 180)
            {
                transform.Rotate(new Vector3(-Time.deltaTime, 0, 0));
            }
            else if (transform.rotation.eulerAngles.x > 180)
            {
                transform.Rotate(new Vector3(Time.deltaTime, 0, 0));
            }
            speed -= Time.deltaTime;
        }

        if (GroundTriggerScript.Triggered)
        {
            // Runs every step while the ground trigger is occupied, so a non-airdrome contact ends
            // the game in the same step.
            MakeCollision(GroundTriggerScript.collider);
        }

        airplaneangley = transform.eulerAngles.y;

        if (gameover == 0)
        {
            if (GroundTriggerScript.Triggered)
            {
                // Ends the game only for objects whose names contain "2"; other contacts leave
                // gameover at 0.
                GoodCollision(GroundTriggerScript.collider);
            }

            // This snapshot is taken before this step's rotations. All rules below read these
            // values even after the transform has turned.
            rotationx = transform.eulerAngles.x;
            rotationy = transform.eulerAngles.y;
            rotationz = transform.eulerAngles.z;

            positionx = transform.position.x;
            positiony = transform.position.y;
            positionz = transform.position.z;

            // Nose-down input is applied above MinFlySpeed. At or below MinFlySpeed it is applied
            // only when airborne.
            if (ControlScript.Vertical <= 0 && speed > MinFlySpeed)
            {
                transform.Rotate(ControlScript.Vertical * Time.deltaTime * 20, 0, 0);
            }
            else if (!GroundTriggerScript.Triggered && speed <= MinFlySpeed)
            {
                transform.Rotate(ControlScript.Vertical * Time.deltaTime * 20, 0, 0);
            }
            // Pull-up rate shrinks as pitch rises. At a pitch of 50, divesalto is 0.5, so the
            // factor is 0.3 and the turn is 24 × Vertical degrees per second.
            if (ControlScript.Vertical > 0 && speed > MinFlySpeed)
                transform.Rotate((0.8f - divesalto) * (ControlScript.Vertical * Time.deltaTime * 80), 0, 0);

            // On the ground, horizontal input yaws the plane directly at 30 degrees per second. In
            // the air, yaw instead follows the roll through rightleftsoft at up to 100 degrees per
            // second.
            if (GroundTriggerScript.Triggered)
                transform.Rotate(0, ControlScript.Horizontal * Time.deltaTime * 30, 0, Space.World);

            if (!GroundTriggerScript.Triggered)
                transform.Rotate(0, Time.deltaTime * 100 * rightleftsoft, 0, Space.World);
            if (!GroundTriggerScript.Triggered)
                transform.Rotate(0, 0, Time.deltaTime * 100 * (1 - rightleftsoftabs - diveblocker) * ControlScript.Horizontal * (-1));

            // A roll z in (0, 90) gives -z × 0.022; for example, 30 gives -0.66. A roll above 270
            // gives 7.92 - z × 0.022; for example, 330 gives 0.66. Since 7.92 is 360 × 0.022, the
            // two sides mirror each other. A roll of 60 would give -1.32, which is clamped to -1.
            if (ControlScript.Horizontal <= 0 && rotationz > 0 && rotationz < 90)
                rightleftsoft = rotationz * 2.2f / 100 * (-1);
            if (ControlScript.Horizontal >= 0 && rotationz > 270)
                rightleftsoft = 7.92f - rotationz * 2.2f / 100;
            if (rightleftsoft > 1)
                rightleftsoft = 1;
            if (rightleftsoft < -1)
                rightleftsoft = -1;
            if (rightleftsoft > -0.01f && rightleftsoft < 0.01f)
                rightleftsoft = 0;
            rightleftsoftabs = Mathf.Abs(rightleftsoft);
            // At a pitch of 40, divesalto is 0.4 and diveblocker is 0.2. Above 90, divesalto is
            // -0.2 and diveblocker is 0. At exactly 90, divesalto keeps its old value.
            if (rotationx < 90)
                divesalto = rotationx / 100;
            if (rotationx > 90)
                divesalto = -0.2f;
            if (rotationx < 90)
                diveblocker = rotationx / 200;
            else
                diveblocker = 0;

            if (rotationz < 180 && ControlScript.Horizontal > 0)
                transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);
            if (rotationz > 180 && ControlScript.Horizontal < 0)
                transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);

            // With no horizontal input, the bank eases back at |rightleftsoft| × 100 degrees per
            // second: toward 0 below 135 and toward 360 above 225. Between those angles it is left
            // alone.
            if (!ControlScript.IsHorizontal())
            {
                if (rotationz < 135)
                    transform.Rotate(0, 0, rightleftsoftabs * Time.deltaTime * (-100));
                if (rotationz > 225)
                    transform.Rotate(0, 0, rightleftsoftabs * Time.deltaTime * 100);
            }

            // With no vertical input while airborne, pitch returns toward level at 50 degrees per
            // second.
            if (!ControlScript.IsVertical() && !GroundTriggerScript.Triggered)
            {

                if (rotationx > 0 && rotationx < 180)
                    transform.Rotate(Time.deltaTime * (-50), 0, 0);
                if (rotationx > 0 && rotationx > 180)
                    transform.Rotate(Time.deltaTime * 50, 0, 0);
            }
            transform.Translate(0, 0, speed / 20 * Time.deltaTime);

            // Ground takeoff throttle only works below MinFlySpeed. With SpeedCoeff 5, speed goes
            // from 0 to 15 in 3 s.
            if (GroundTriggerScript.Triggered && ControlScript.SpeedUp && speed < MinFlySpeed)
            {
                if (!played)
                {
                    played = true;
                    SoundPlayer.PlaySound("planerazgon");
                }
                else if (speedUpTimer > speedUpTime)
                {
                    played = false;
                    speedUpTimer = 0;
                }
                else
                    speedUpTimer += Time.deltaTime;
                speed += Time.deltaTime * SpeedCoeff;
            }

            // Ground braking stops at 0, while air braking stops at MinFlySpeed, so the plane
            // cannot slow below flying speed in the air.
            if (GroundTriggerScript.Triggered && ControlScript.SpeedDown && speed > 0)
                speed -= Time.deltaTime * SpeedCoeff;

            if (!GroundTriggerScript.Triggered && ControlScript.SpeedUp && speed < MaxSpeed)
            {
                if(!played2)
                {
                    played2 = true;
                    // The engine sound depends on whether the cockpit view is active.
                    if (UserInterface.instance.InCab)
                        SoundPlayer.PlaySound("zvuk vnutri samoleta");
                    else
                        SoundPlayer.PlaySound("planemotor");
                }
                else if (speedUpTimer2 > speedUpTime2)
                {
                    speedUpTimer2 = 0;
                    played2 = false;
                }
                else
                    speedUpTimer2 += Time.deltaTime;
                speed += Time.deltaTime * SpeedCoeff;
            }
            if (!GroundTriggerScript.Triggered && ControlScript.SpeedDown && speed > MinFlySpeed)
                speed -= Time.deltaTime * SpeedCoeff;

            if (speed < 0)
                speed = 0;

            if (!GroundTriggerScript.Triggered && !ControlScript.SpeedUp && !ControlScript.SpeedDown && speed > MinFlySpeed && speed < MinFlySpeed + 5)
                speed = MinFlySpeed;
            // With no throttle input, speed above MinFlySpeed falls at 240 per second; in the air
            // the line above then snaps it to MinFlySpeed.
            if (!ControlScript.SpeedUp && !ControlScript.SpeedDown && speed > MinFlySpeed && speed < MinFlySpeed + 100)
                speed -= Time.deltaTime * 4 * 60;
            // Together with the line above, this makes any speed above MinFlySpeed decay at 240
            // per second when there is no throttle input.
            if (!ControlScript.SpeedUp && !ControlScript.SpeedDown && speed > MinFlySpeed && speed > MinFlySpeed + 100)
                speed -= Time.deltaTime * 4 * 60;

            transform.Translate(0, uplift * Time.deltaTime / 10, 0);
            // Uplift is FlyCoeff × (speed - MinFlySpeed). At speed 25 with FlyCoeff 3, it is 30,
            // which lifts the plane 3 units a second along its local up. Below MinFlySpeed it is
            // negative and the plane sinks, except on the ground, where it is clamped to 0.
            uplift = FlyCoeff * (-MinFlySpeed + speed);
            if (GroundTriggerScript.Triggered && uplift < 0)
                uplift = 0;

            // Below flying speed, the sensor scripts tilt the nose. Contact at the rear only
            // pitches the nose at +20 degrees per second, while contact at both sensors or at the
            // upper front sensor pitches it at -20 degrees per second.
            if (speed < MinFlySpeed)
            {
                if (!SensorFrontScript.Triggered && SensorRearScript.Triggered)
                {
                    transform.Rotate(Time.deltaTime * 20, 0, 0);
                }
                if (SensorFrontScript.Triggered && SensorRearScript.Triggered)
                {
                    transform.Rotate(Time.deltaTime * (-20), 0, 0);
                }
                if (SensorFrontUpScript.Triggered)
                {
                    transform.Rotate(Time.deltaTime * (-20), 0, 0);
                }
                if (!GroundTriggerScript.Triggered)
                {
                    transform.Translate(0, pseudogravitation * Time.deltaTime / 10, 0);
                }

			}
		}
	}

    private void NetworkUpdate()
    {
        // deltaTime acts as the blend factor, so each step covers that fraction of the remaining
        // gap. With a step of 0.02, the copy moves 2% of the way and trails the sent pose.
        tform.position = Vector3.Lerp(tform.position, receivedPosition, Time.deltaTime);
        tform.rotation = Quaternion.Lerp(tform.rotation, receivedRotation, Time.deltaTime);
    }

    /// <summary>
    /// The owner writes its pose and other peers read it. The reads must use the same order as the
    /// writes: position, then rotation.
    /// </summary>
    private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo message)
    {
        if (stream.isWriting)
        {
            Vector3 pos = tform.position;
            Quaternion rot = tform.rotation;
            stream.Serialize(ref pos);
            stream.Serialize(ref rot);
        }
        else
        {
            stream.Serialize(ref receivedPosition);
            stream.Serialize(ref receivedRotation);
        }
    }
	
	/// <summary>
	/// Set by Circle, and cleared by the end-of-game branch.
	/// </summary>
	public bool RotateToFloor;

    /// <summary>
    /// Returns 0 to 180 degrees between the plane's forward and the direction from the plane to
    /// airdrome2.
    /// </summary>
    public float GetDirectionToAirdrome()
    {
		// airdrome2 is looked up by name on every call.
		Vector3 airdromeVector = GameObject.Find("airdrome2").transform.position;
        Vector3 airplaneVector = transform.forward;
        Vector3 direction = airdromeVector - transform.position;

        float angle = Vector3.Angle(airplaneVector, direction);

        return angle;
	}
	
	/// <summary>
	/// Returns a signed angle about axis. With dirA forward, dirB right and axis up, Cross(forward,
	/// right) points up, so the dot product is positive and the result is +90.
	/// </summary>
	private static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project (dirA, axis);
		dirB = dirB - Vector3.Project (dirB, axis);
		
		// Find (positive) angle between A and B
		float angle = Vector3.Angle (dirA, dirB);

		return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1);
	}

    private void OnCollisionEnter(Collision collision)
	{
        if (collision == null)
            return;
		// Physical contacts are handled here only while the ground trigger is empty. Otherwise
		// MakeCollision handles them from SelfUpdate.
		if (!GroundTriggerScript.Triggered)
		{
			if(collision.gameObject.name.Contains("airdrome"))
			{
                GoodCollision(collision);
			}
            else
            {
                BadCollision(collision);
            }
		}

	}

    /// <summary>
    /// Makes the landing heading snap happen only once.
    /// </summary>
    private bool rotated = false;

    void MakeCollision(Collider collider)
    {
        // GroundTriggerScript sets its collider to null on exit, so this guard covers a trigger
        // that has just emptied.
        if (collider == null)
            return;
        if (collider.gameObject.name.Contains("airdrome"))
        {
            GoodCollision(collider);
        }
        else
        {
            BadCollision(collider);
        }
    }

    /// <summary>
    /// Only an object whose name contains "2" counts as a win. Setting Triggered makes the flight
    /// rules treat the plane as grounded, Y is frozen and speed is cut by 10%. The sound, the menu
    /// and groundLvl are set only on the first win, guarded by isEndGameMenuActive.
    /// </summary>
    void GoodCollision(Collision collision)
    {
        if (collision.gameObject.name.Contains("2"))
        {
            GroundTriggerScript.Triggered = true;
            gameover = 1;
            rigidbody.useGravity = true;
            speed *= 0.9f;
            rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
            if (!UserInterface.instance.isEndGameMenuActive)
            {
                SoundPlayer.PlaySound("win8");
                UserInterface.instance.isEndGameMenuActive = true;
                UserInterface.instance.win = true;
                groundLvl = transform.position.y;
            }
        }
    }

    /// <summary>
    /// Same as the Collision overload, but for contacts reported by the ground trigger.
    /// </summary>
    void GoodCollision(Collider collider)
    {
        if (collider.gameObject.name.Contains("2"))
        {
            GroundTriggerScript.Triggered = true;
            gameover = 1;
            rigidbody.useGravity = true;
            speed *= 0.9f;
            rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
            if (!UserInterface.instance.isEndGameMenuActive)
            {
                SoundPlayer.PlaySound("win8");
                UserInterface.instance.isEndGameMenuActive = true;
                UserInterface.instance.win = true;
                groundLvl = transform.position.y;
            }
        }
    }

    /// <summary>
    /// Circle objects and objects tagged networkPlane are ignored. Otherwise speed drops to 0 and
    /// gravity takes over. The sound and menu fire once, guarded by game_over, but Burst runs on
    /// every call.
    /// </summary>
    void BadCollision(Collision collision)
    {
        if (collision.gameObject.name == "Circle" || collision.collider.CompareTag("networkPlane"))
            return;
        GroundTriggerScript.Triggered = true;
        crashforce = speed * 10000;
        speed = 0;
        gameover = 1;
        rigidbody.useGravity = true;
        if (!UserInterface.instance.game_over)
        {
            SoundPlayer.PlaySound("loose8");
            UserInterface.instance.isEndGameMenuActive = true;
            UserInterface.instance.game_over = true;
        }
        Burst();
    }

    /// <summary>
    /// Same as the Collision overload, for trigger contacts; here the tag is checked on the
    /// collider itself.
    /// </summary>
    void BadCollision(Collider collider)
    {
        if (collider.gameObject.name == "Circle" || collider.CompareTag("networkPlane"))
            return;
        GroundTriggerScript.Triggered = true;
        crashforce = speed * 10000;
        speed = 0;
        gameover = 1;
        rigidbody.useGravity = true;
        if (!UserInterface.instance.game_over)
        {
            SoundPlayer.PlaySound("loose8");
            UserInterface.instance.isEndGameMenuActive = true;
            UserInterface.instance.game_over = true;
        }
        Burst();
    }
	
	private void Burst()
    {
        // Spawns the explosion at the plane's current pose.
        Instantiate(Explosion, transform.position, transform.rotation);
	}
}
