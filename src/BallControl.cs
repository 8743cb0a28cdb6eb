/*
 * Drives one player's golf ball: it reads a controller each frame, runs an Idle/Aiming/Moving
 * state machine, launches the ball by setting its velocity from the stick, and tracks shot
 * statistics. Reset and Update rely on controller and rigidbody, which Register fills, and Reset
 * must run before Update because it picks the enabled shoot condition that ReadyToShoot asks.
 * Reset also gathers the Modifier components and chooses the enabled sunk action and sunk
 * condition. FixedUpdate measures the distance to the first hole and the distance travelled, while
 * the collision callbacks count brief, fast contacts as bounces.
 */
using UnityEngine;
using XInputDotNetPure;
using System.Linq;

public class BallControl : MonoBehaviour
{
    /// <summary>
    /// Idle moves to Aiming only when the stick magnitude is above this value, and Aiming drops
    /// back only when it is below it, so a magnitude of exactly 0.05 keeps the current state.
    /// </summary>
    const float DEAD_ZONE = 0.05f;

    public enum ControlStyle
    {
        AimLS_PowerLS,
        AimLS_PowerRS,
        AimLS_PowerL2,
        AimRS_PowerLS,
        AimRS_PowerRS,
        AimRS_PowerL2
    }

    public enum State
    {
        Idle,
        Aiming,
        Moving
    }

    /// <summary>
    /// Reset treats zero as "no tee set" and then leaves the position alone, so a tee at the origin
    /// is not restored there.
    /// </summary>
    private Vector2 startingPos = Vector2.zero;
    public bool firstShotPerLoad = true;

    public struct Stats
    {
        private float _sunkTime;
        private float _distanceToHole;
        private float _sunkDistanceTravelled;
        public int sunkShots;

        public float sunkTime
        {
            get
            {
                // Reset stores float.MaxValue here, so an unsunk ball reads as a huge time rather
                // than a real one.
                return _sunkTime - GameController.instance.roundStartTime;
            }
            set
            {
                _sunkTime = value;
            }
        }

        public float distanceToHole
        {
            get
            {
                // Rounds to one decimal place, for example 3.46 becomes 34.6, then 35, then 3.5.
                return Mathf.RoundToInt(_distanceToHole * 10) / 10f;
            }
            set
            {
                _distanceToHole = value;
            }
        }

        public float sunkDistanceTravelled
        {
            get
            {
                return Mathf.RoundToInt(_sunkDistanceTravelled * 10) / 10f;
            }
            set
            {
                _sunkDistanceTravelled = value;
            }
        }

        public bool sunk
        {
            // Reset sets sunkShots to int.MaxValue as the "not sunk" sentinel, so any other count
            // means the ball is sunk.
            get { return sunkShots != int.MaxValue; }
        }
    }

    // Settings
    public int playerNumber = 0;
    public int numShots = 0;
    public Transform aimer;
    public Transform aimerRotate;

    // Identification
    [HideInInspector]
    public Controller controller;
    [HideInInspector]
    public new Rigidbody2D rigidbody;
    [HideInInspector]
    public new Collider2D collider2D;            
    public BallAudio audioScript;

    // Input
    [HideInInspector]
    public float power;
    [HideInInspector]
    public Vector2 aim;
    [HideInInspector]
    public bool shoot;

    public bool shootingAllowed = false;

    // Modifiers
    [HideInInspector]
    Modifier[] modifiers;

    System.Collections.Generic.Dictionary<string, Modifier> modifierLookup;

    public BallModifierSunkCondition sunkCondition;
    public float enteredHoleTime;
    public BallModifierSunkAction sunkAction;
    public ShootCondition shootCondition;
    public GameObject pingPrefab;
    public GameObject ping;

    public GameObject tutorialLeftStick, tutorialShootButton;

    public Stats stats;

    PowerUp powerUp;

    [HideInInspector]
    public bool isMultiball = false;
    [HideInInspector]
    public bool isDoubleJumpInUse = false;
    public int powerupStrength = 0;
    public int powerupCount = 0;
    public int powerupUsesRemaining = 0;
    public float powerupCooldownTime = 0;
    public int reteeCount = 0;
    public int score = 0;
    public int pointsLastRound = 0;
    public int holeInOneStreak = 0;

    public float powerScale = 1;
    public float distanceTravelled = 0;

    public AudioSource audioSource;

    public State state = State.Idle;

    public bool inverted;
    public ControlStyle controlStyle;
    Vector2 previousLocation;

    // Audio
    public bool isTouchingSomething = false;
    float collisionEnterTime = 0;

    public int bounceStreak;
    public int bouncesThisShot;


    void Start()
    {
        // The ping is created once per ball, and multiball copies destroy their own ping in
        // RespawnAtTee.
        ping = GameObject.Instantiate(pingPrefab, transform.position, transform.rotation) as GameObject;
    }

    public void SetTeeLocation(Vector2 location)
    {
        transform.position = location;
        startingPos = (Vector2)transform.position;
    }

    public Vector2 GetTeeLocation()
    {
        return startingPos;
    }

    /// <summary>
    /// Extra multiball copies are destroyed, with their ping, instead of returning to the tee, so
    /// nothing after this runs for them.
    /// </summary>
    public void RespawnAtTee()
    {
        if (isMultiball)
        {
            Destroy(ping);
            DestroyImmediate(gameObject);
            return;
        }

        reteeCount -= 1;

        audioScript.PlayRespawn();

        // Clearing both velocities before the teleport keeps the ball from carrying its old
        // momentum away from the tee.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0;

        transform.position = GetTeeLocation();
        GetComponent<Trail>().ResetTrail();

        StartCoroutine(audioScript.ReduceCheerRespawn(3));
    }

    public Bounds GetBounds()
    {
        return collider2D.bounds;
    }

    public void Register()
    {
        controller = GetComponent(typeof(Controller)) as Controller;
        rigidbody = GetComponent(typeof(Rigidbody2D)) as Rigidbody2D;

        // Needs a child at exactly this path that has a Collider2D, otherwise Find returns null
        // and the gameObject access throws.
        collider2D = transform.Find("CustomShapes/Circular").gameObject.GetComponent(typeof(Collider2D)) as Collider2D;

        enabled = true;
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        tutorialLeftStick.GetComponent<SpriteRenderer>().enabled = false;
        tutorialShootButton.GetComponent<SpriteRenderer>().enabled = false;
        
        numShots = 0;
        // These sentinels mark the ball as not sunk until something overwrites them.
        stats.sunkTime = float.MaxValue;
        stats.sunkShots = int.MaxValue;
        distanceTravelled = 0;
        rigidbody.velocity = Vector2.zero;
        rigidbody.angularVelocity = 0;
        if (startingPos != Vector2.zero)
        {
            transform.position = startingPos;
        }
        // Detaches the aimer from the ball, and Update then moves it to the ball's position every
        // frame in world space.
        aimerRotate.transform.parent = null;
        
        var scale = aimer.transform.localScale;
        scale.x = 0.1f;
        aimer.transform.localScale = scale;

        modifiers = GetComponents<Modifier>();
        // ToDictionary throws if two modifiers share an id.
        modifierLookup = modifiers.ToDictionary(m => m.id, m => m);

        aimerRotate.gameObject.SetActive(true);

        foreach (var m in modifiers)
        {
            m.Init();
        }

        // The last enabled component wins, and if none is enabled the field keeps its previous
        // value; the two loops below follow the same rule.
        var sunkActions = GetComponents<BallModifierSunkAction>();
        for (int i = 0; i < sunkActions.Length; i++)
        {
            if (sunkActions[i].enabled)
            {
                sunkAction = sunkActions[i];
            }
        }

        var sunkConditions = GetComponents<BallModifierSunkCondition>();
        for (int i = 0; i < sunkConditions.Length; i++)
        {
            if (sunkConditions[i].enabled)
            {
                sunkCondition = sunkConditions[i];
            }
        }

        var shootConditions = GetComponents<ShootCondition>();
        for (int i = 0; i < shootConditions.Length; i++)
        {
            if (shootConditions[i].enabled)
            {
                shootCondition = shootConditions[i];
            }
        }

        // Reset calls Reset on the result at once, so an enabled PowerUp must exist on the ball or
        // one of its children.
        powerUp = GetEnabledModifierOfType<PowerUp>();
        powerUp.Reset();

        previousLocation = GetTeeLocation();

        // Controls
        shootingAllowed = false;
    }

    void OnDisable()
    {
        // The null checks cover a disable that happens before Register or Reset has filled these
        // fields.
        if (aimerRotate != null)
        {
            aimerRotate.gameObject.SetActive(false);
        }

        if (modifiers != null)
        {
            for (int i = 0; i < modifiers.Length; i++)
            {
                modifiers[i].enabled = false;
            }
        }

        shootingAllowed = false;
    }

    void Update()
    {
        // Multiball copies and unregistered balls take no input, and their state never changes
        // here.
        if (controller == null || isMultiball)
        {
            return;
        }

        // Inversion affects only the aim direction; power always comes from the magnitude of the
        // uninverted left stick.
        aim = inverted ? controller.leftStickInverted : controller.leftStick;
        shoot = isDoubleJumpInUse ? false : controller.r2 || controller.x;
        power = controller.leftStick.magnitude;

        aimerRotate.position = transform.position;

        // Whatever the current state, the ball counts as Moving while the shoot condition refuses,
        // so Idle and Aiming are only reached once shooting is possible.
        if (!ReadyToShoot())
        {
            state = State.Moving;
        }

        switch (state)
        {
            case State.Idle:
                // StartPing is called on every frame the ball spends in Idle.
                ping.GetComponent<PingScript>().StartPing(playerNumber);

                if (aim.magnitude > DEAD_ZONE && shootingAllowed)
                {
                    state = State.Aiming;
                }

                if (firstShotPerLoad)
                {
                    tutorialLeftStick.GetComponent<SpriteRenderer>().enabled = true;
                    tutorialShootButton.GetComponent<SpriteRenderer>().enabled = false;
                }

                break;
            case State.Aiming:
                if (aim.magnitude < DEAD_ZONE || !shootingAllowed)
                {
                    state = State.Idle;
                }

                if (firstShotPerLoad)
                {
                    tutorialLeftStick.GetComponent<SpriteRenderer>().enabled = false;
                    tutorialShootButton.GetComponent<SpriteRenderer>().enabled = true;
                }

                // The state check stops a shot on the same frame that the stick or the permission
                // dropped the ball back to Idle.
                if (shoot && state == State.Aiming)
                {
                    bouncesThisShot = 0;
                    Shoot();
                    firstShotPerLoad = false;
                    tutorialLeftStick.SetActive(false);
                    tutorialShootButton.SetActive(false);
                    state = State.Moving;
                }

                break;
            case State.Moving:

                if (firstShotPerLoad)
                {
                    tutorialLeftStick.GetComponent<SpriteRenderer>().enabled = false;
                    tutorialShootButton.GetComponent<SpriteRenderer>().enabled = false;
                }

                if (ReadyToShoot())
                {
                    state = State.Idle;

                    // The ping stops when the ball becomes ready only if shooting is allowed;
                    // otherwise it keeps running.
                    if (shootingAllowed)
                    {
                        ping.GetComponent<PingScript>().StopPing();
                    }
                }
                break;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (AudioManager.instance != null) {
            // Maps speed onto 0 to 1 for volume; a speed of 3 gives 0.4, and anything from 7.5
            // upward gives 1.
            audioScript.PlayCollision(Mathf.InverseLerp(0, 7.5f, rigidbody.velocity.magnitude), transform);
        }
        collisionEnterTime = Time.timeSinceLevelLoad;
        isTouchingSomething = true;

    }

    public void OnCollisionStay2D(Collision2D collision)
    {
        isTouchingSomething = true;
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        // The contact counts as a bounce when its duration lies within 1.5 fixed steps of one
        // step, that is, under 2.5 steps; with a 0.02 s step, that means contacts shorter than
        // 0.05 s.
        if (Mathf.Abs(Time.timeSinceLevelLoad - collisionEnterTime - Time.fixedDeltaTime) < Time.fixedDeltaTime * 1.5f)
        {
            if (rigidbody.velocity.magnitude > 3)
            {
                bounceStreak += 1;
                bouncesThisShot += 1;

                // The popup appears from the third bounce in a row onward and repeats on each
                // later bounce.
                if (bounceStreak >= 3)
                {
                    Notifications.instance.PlayerPopup(this, "Bounce Streak", bounceStreak.ToString());
                }

            }
            else
            {
                bounceStreak = 0;
            }
        }
        else
        {
            bounceStreak = 0;
        }
        isTouchingSomething = false;
    }

    public bool ReadyToShoot()
    {
        return shootCondition.CanShoot();
    }

    public bool IsBallMoving()
    {
        return state == State.Moving;
    }

    public bool IsPlayerAiming()
    {
        return state == State.Aiming;
    }

    public Vector2 GetAimVector()
    {
        return GetAimVector(power);
    }

    public Vector2 GetAimVector(float power)
    {
        // A negative powerScale gives a fixed-strength shot of size -powerScale whatever the
        // power; otherwise the strength is power times powerScale. The shot always goes opposite
        // to the stick: with aim (0,1), power 0.8 and powerScale 10 the result is (0,-8), and with
        // powerScale -5 it is (0,-5).
        if (powerScale < 0)
        {
            return aim.normalized * -1 * -powerScale;
        }
        else
        {
            return aim.normalized * -1 * power * powerScale;
        }
        
    }

    public void Shoot()
    {
        var force = GetAimVector();

        // Sets the velocity directly, so any motion the ball had before is replaced.
        rigidbody.velocity = force;
        numShots += 1;

        audioScript.PlayHit(aim.magnitude, transform);
    }

    public void Shoot(float p)
    {
        // Unlike Shoot(), this overload neither counts a shot nor plays the hit sound.
        rigidbody.velocity = GetAimVector(p);
    }

    public void FixedUpdate()
    {
        if (HoleController.instance.holes != null)
        {
            // Only the first hole is measured, and SqrDistance is zero inside its bounds; when
            // holes is null the previous distance is kept.
            stats.distanceToHole = Mathf.Sqrt(HoleController.instance.holes[0].bounds.SqrDistance(transform.position));
        }

        distanceTravelled += Vector2.Distance(previousLocation, transform.position);
        previousLocation = transform.position;

        // A new coroutine starts on every physics step while the rounded distance is under 15.
        if (stats.distanceToHole < 15)
        {
            StartCoroutine(audioScript.CalculateOoh(stats.distanceToHole));
        }
    }

    public void EnableModifierByID(string id)
    {
        // Uses the lookup built in Reset, and throws KeyNotFoundException for an unknown id.
        modifierLookup[id].enabled = true;
    }

    public void DisableModifierByID(string id)
    {
        modifierLookup[id].enabled = false;
    }

    public T GetEnabledModifierOfType<T>() where T : BallModifier
    {
        // Searches this object and its children and returns the first enabled match, or null when
        // none is enabled.
        foreach (var m in GetComponentsInChildren<T>())
        {
            if (m.enabled)
            {
                return m;
            }
        }
        return null;
    }
}
