/*
 * Runs a force-based flight model. Each Update, Calculate turns the stored acceleration, forward
 * local velocity and pitch into a forward push and a downward pull. Move applies these to the
 * rigidbody and turns the transform, and DebugInfo writes readouts to UserInterface. Input arrives
 * through the public button methods, which only store acceleration, angle changes and strafeAngle
 * for the next Update to use. All of them except SpeedDown return early once UserInterface reports
 * a win. Collisions set the win or game-over flags on UserInterface.
 */
using UnityEngine;

public class PlaneScript : MonoBehaviour {
    public float AccelerationMod;
    public float SpeedUpCoeff;
    public float AccelerationDownCoeff;
    public float FlyingCoeff;
    public float SpeedDownCoeff;
    public float FallCoeff;
    public float MaxSpeed;
    public float VerticalAngleChangeCoeff;
    public float HorizontalAngleChangeCoeff;
    public float MaxHeight;
    public float MinFlySpeed;
    public float StrafeCoeff;
    public float OnGroundStrafeCoeff;
    public float MaxAcceleration;
    public float PrevSpeedCoeff;
    public float GravityCoeff;
    public float GroundCoeff;
    public float CurrentGroundLevel;

    public float MinVerticalAngle;
    public float MaxVerticalAngle;
    public float MinHorizontalAngle;
    public float MaxHorizontalAngle;
    public float MinStrafeAngle;
    public float MaxStrafeAngle;

    /// <summary>
    /// The plane counts as grounded when it is less than 0.25 above CurrentGroundLevel, or below
    /// it.
    /// </summary>
    bool onGround { get { return transform.position.y < CurrentGroundLevel + .25f; } }
    /// <summary>
    /// Velocity in the plane's own axes; z is the forward speed used throughout.
    /// </summary>
    Vector3 localVelocity { get { return transform.InverseTransformDirection(rigidbody.velocity); } }
	// Use this for initialization
    private float acceleration;
    private float verticalAngleChange;
    private float verticalRealAngleChange;
    private float horizontalAngleChange;
    private float horizontalRealAngleChange;
    private float heightCoeff;
    private float angleCoeff;
    private float strafeAngle;

    private float currentPushForce;
    private float currentRotateForce;
    private float currentGravityForce;
    private Vector3 currentForce;

    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
        Calculate();
        Move();

        DebugInfo();
	}

    void Calculate()
    { 
        // ускорение
        if (onGround)
        {
            // On the ground, acceleration drains at GroundCoeff per second and is clamped at zero,
            // which also catches SpeedDown overshooting below zero.
            acceleration -= GroundCoeff * Time.deltaTime;
        }
        if (acceleration < 0)
            acceleration = 0;
        // With forward speed 10, PrevSpeedCoeff 1, SpeedUpCoeff 2, acceleration 3, SpeedDownCoeff
        // 1 and a step of 0.02, the push is 10 + (6 - 1) × 0.02 = 10.1. Moving backward pushes
        // forward by the reversed speed, and at or above MaxSpeed the push is a small negative
        // value.
        if (localVelocity.z < 0)
            currentPushForce = -localVelocity.z + SpeedDownCoeff * Time.deltaTime;
        else
            if (localVelocity.z < MaxSpeed)
                currentPushForce = PrevSpeedCoeff * localVelocity.z + (SpeedUpCoeff * acceleration - SpeedDownCoeff) * Time.deltaTime;
            else
                currentPushForce = -SpeedDownCoeff * Time.deltaTime;

        // Чтобы расчитать силу в зависимости от угла направленности самолета, используется угол тангажа
        float angle = transform.rotation.eulerAngles.x;

        // Pitch 0 gives 1, 45 gives 1.5, 90 gives 2, 180 gives 1, 270 gives 0 and 315 gives 0.5,
        // so the push is scaled smoothly around the circle.
        angleCoeff = 0;
        if (angle < 90)
        {
            // < 90 - смотрит вверх   ускорение замедляется
            angleCoeff = 1 + angle / 90;
        }
        else 
        if (angle < 270)
        {
            // 270-90  - смотрит вниз        ускорение ускоряется  
            angleCoeff = 2 * (1 - (angle-90) / 180);
        }
        else
        {
            // 270-360 - смотрит вверх   ускорение замедляется
            angleCoeff = (angle - 270) / 90; 
        }
        currentPushForce *= angleCoeff;



        // вращение в воздухе
        currentRotateForce = horizontalRealAngleChange;


        // гравитация
        if (!onGround)
        {
            if (localVelocity.z < MinFlySpeed)
            {
                // At forward speed 5 with MinFlySpeed 15, the pull is two thirds of GravityCoeff.
                // On the ground this block is skipped, so the last airborne value stays in place.
                currentGravityForce = (1 - localVelocity.z / MinFlySpeed) * GravityCoeff;
            }
            else
            {
                currentGravityForce = 0;
            }
        }
    }

    void Move()
    {
        // The push acts along the plane's forward axis, while the pull acts straight down in world
        // space.
        rigidbody.AddRelativeForce(new Vector3(0, 0, currentPushForce));
        rigidbody.AddForce(new Vector3(0, -currentGravityForce, 0));

        RotateHorizontal();
        if (!onGround)
        {
            RotateVertical();
        }
        else
        {
            // The takeoff pitch is applied on every Update without deltaTime, scaled by the
            // fraction of MaxSpeed. At half MaxSpeed, the turn is half of FlyingCoeff.
            if (localVelocity.z > MinFlySpeed)
            {
                transform.RotateAroundLocal(Vector3.right, -FlyingCoeff * (localVelocity.z / MaxSpeed));
            }
        }
    }

    void RotateVertical()
    {
        // Faster flight gives larger pitch changes; at zero forward speed no pitch change is made.
        float newAngle = verticalRealAngleChange * (localVelocity.z / MaxSpeed);

        // если выходим за пределы, то можем вращтаься только в положительную сторону
        float currentAngle = transform.localRotation.eulerAngles.x;
        // Outside the allowed range, any change is applied. Inside it, with Min 0 and Max 60, the
        // midpoint is 30: below 30 only negative changes pass, and at or above 30 only positive
        // ones.
        if (currentAngle > MaxVerticalAngle || currentAngle < MinVerticalAngle)
        {
            transform.RotateAroundLocal(Vector3.right, newAngle);
        }
        else
        {
            // если нет, то можем менять угол повоторота только к среднему
                
            float averageAngle = (MaxVerticalAngle - MinVerticalAngle) / 2 + MinVerticalAngle;
            if (currentAngle < averageAngle)
            {
                if (newAngle < 0)
                    transform.RotateAroundLocal(Vector3.right, newAngle);
            }
            else
            {
                if (newAngle > 0)
                    transform.RotateAroundLocal(Vector3.right, newAngle);
            }
        }
    }

    void RotateHorizontal()
    {
       

        // если выходим за пределы, то можем вращтаься только в положительную сторону
        float currentAngle = transform.localRotation.eulerAngles.z;

        // Same midpoint rule as RotateVertical, applied to the roll angle z with the stored
        // horizontal change.
        if (currentAngle > MaxHorizontalAngle || currentAngle < MinHorizontalAngle)
        {
            transform.RotateAroundLocal(Vector3.forward, horizontalRealAngleChange);
        }
        else
        {
            // если нет, то можем менять угол повоторота только к среднему
            float averageAngle = (MaxHorizontalAngle - MinHorizontalAngle) / 2 + MinHorizontalAngle;
            if (currentAngle < averageAngle)
            {
                if (horizontalRealAngleChange < 0)
                    transform.RotateAroundLocal(Vector3.forward, horizontalRealAngleChange);
            }
            else
            {
                if (horizontalRealAngleChange > 0)
                    transform.RotateAroundLocal(Vector3.forward, horizontalRealAngleChange);
            }
        }

        // strafe
        if (!onGround)
        {
            // In the air, strafe comes from the roll. A roll of 90 gives -0.5 × StrafeCoeff ×
            // deltaTime, and 270 gives +0.5. On the ground, the value set by StrafeLeft or
            // StrafeRight is kept until it changes.
            if (currentAngle < 180)
            {
                strafeAngle = -(currentAngle / 180) * StrafeCoeff * (Time.deltaTime);
            }
            else
            {
                strafeAngle = (1 - (currentAngle - 180) / 180) * StrafeCoeff * (Time.deltaTime);
            }
        }
        if (strafeAngle != 0)
            transform.RotateAroundLocal(Vector3.up, strafeAngle );
    }

    private void DebugInfo()
    {
        UserInterface.instance.LeftUpInfo = true;
        // The readout is forward speed × 5. Values under 0.5 show as 0, and the altitude shown is
        // offset by 1.
        float velocity = localVelocity.z * 5;

        float height = transform.position.y - CurrentGroundLevel + 1;
        height = Mathf.Round(height);

        if (velocity < .5f)
            velocity = 0;
        else
            velocity = Mathf.Round(velocity);
        UserInterface.instance.LeftUpText =
            "Speed: " + velocity + " mph\n" +
            "Altitude: " + height + " m\n" +
            "Acl: " + acceleration + "\n" +
            "Velocity: " + localVelocity + "\n" +
            "Position: " + transform.position + "\n" +
            "Rotation: " + transform.localRotation.eulerAngles + "\n" +
            "Angle: " + verticalRealAngleChange + "\n" +
            "HC: " + heightCoeff + "\n" +
            "AngleCoeff: " + angleCoeff + "\n" +
            "Strafe: " + strafeAngle;
    }

    #region BIND_BUTTONS

    public void SpeedUp()
    {
        if (UserInterface.instance.win)
            return;
        // Acceleration can exceed MaxAcceleration by at most one step.
        if (acceleration < MaxAcceleration)
        {
            acceleration += AccelerationMod * Time.deltaTime;
        }
    }

    public void SpeedDown()
    {
        if (acceleration > 0)
            acceleration -= AccelerationMod * Time.deltaTime;
    }

    public void ChangeVerticalAngle(float val)
    {
        if (UserInterface.instance.win)
            return;
        // Input is scaled by the step time. Below MinFlySpeed, an extra term of up to deltaTime
        // (at zero speed) is added. heightCoeff then halves control at half MaxHeight and reverses
        // it above MaxHeight.
        verticalAngleChange = val * VerticalAngleChangeCoeff * Time.deltaTime;

        if (localVelocity.z < MinFlySpeed)
        {
            verticalAngleChange += (1 - localVelocity.z / MinFlySpeed) *  Time.deltaTime;
        }

        heightCoeff = (1 - transform.position.y / MaxHeight);
        verticalRealAngleChange = heightCoeff * verticalAngleChange;
    }

    public void ChangeHorizontalAngle(float val)
    {
        if (UserInterface.instance.win)
            return;
        // On the ground, the roll change is zeroed, while horizontalAngleChange keeps its last
        // value.
        if (!onGround)
        {
            horizontalAngleChange = val * HorizontalAngleChangeCoeff * Time.deltaTime;
            horizontalRealAngleChange = horizontalAngleChange;
        }
        else
        {
            horizontalRealAngleChange = 0;
        }
    }

    public void StrafeLeft()
    {
        if (UserInterface.instance.win)
            return;
        // Ground strafe grows with forward speed as a fraction of MinFlySpeed. In the air it is
        // set to 0, and RotateHorizontal derives it from the roll instead.
        if (onGround)
            strafeAngle = -OnGroundStrafeCoeff * (localVelocity.z / MinFlySpeed) * Time.deltaTime;
        else
            strafeAngle = 0;
    }

    public void StrafeRight()
    {
        if (UserInterface.instance.win)
            return;
        if (onGround)
            strafeAngle = OnGroundStrafeCoeff * (localVelocity.z / MinFlySpeed) * Time.deltaTime;
        else
            strafeAngle = 0;
    }

    #endregion BIND_BUTTONS



    public void OnCollisionEnter(Collision collision)
    {
        // Any contact whose name lacks "airdrome" counts as a crash.
        if (collision.gameObject.name.Contains("airdrome"))
        {
            GoodCollision(collision);
        }
        else
        {
            BadCollision(collision);
        }
    }

    /// <summary>
    /// Only the UI flags change; no physics change is made.
    /// </summary>
    void BadCollision(Collision collision)
    {
        UserInterface.instance.isEndGameMenuActive = true;
        UserInterface.instance.game_over = true;
    }

    void GoodCollision(Collision collision)
    {
        if (collision.gameObject.name.Contains("2"))
        {
            UserInterface.instance.isEndGameMenuActive = true;
            UserInterface.instance.win = true;
            // The next airborne Calculate overwrites this pull.
            currentGravityForce = 1;
            verticalAngleChange = 0;
        }
    }
}
