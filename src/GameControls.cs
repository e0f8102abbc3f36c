using UnityEngine;

/// <summary>
/// Drives the ball each frame: tilts the player level, steers toward the next platform, jumps,
/// falls and dies, and moves the whole player forward at movementSpeed.
/// </summary>
public class GameControls : MonoBehaviour
{
    //Script router to send information when needed
    public PlatformSpawner platformSpawawner;
    public GameEventsManager gameEventsManager;
    public static ScoreHandler scoreHandler;

    //Lengths
    public float rotationSpeed = 200;
    public float movementSpeed = 5f;
    private int currentIndex;

    //BALL Components
    public Transform ball;
    public Transform Sphere;

    //Platforms 
    public PlatformAI currentPlatform;
    public PlatformAI nextPlatform;
    
    //Defenitions
    public bool Ball_Jump = false;
    public float Ball_jumpHeight = -2.25f;
    public float Ball_DownPosition = -3.65f;

    //Enables controls only once in the question of Ground true
    public bool Ball_Ground = true;

    //Checks if Sphere touches a platform
    public bool death = false;
    public bool retryScreen = false;
    private float deathFallSpeed = 10f;

    //Starting of the game
    public Vector3 targetEulerRotation = Vector3.zero;

    //Effects on the ball after first jump
    public RotatingBallEffect rotatingBallEffect;

    //Managing sound during jump,middle platform!,and death
    public SoundsManager soundManager;
    //Evaluation
    public Evaluation evaluation;
    private static int ADSNum;

    private void Awake()
    {
        // Read before the field is overwritten from gameEventsManager below, so the starting
        // platform comes from the inspector-assigned spawner.
        currentPlatform = platformSpawawner.AllPlatforms[0];
        scoreHandler = gameEventsManager.scoreHandler;
        platformSpawawner = gameEventsManager.platformSpawner;
    }

    void Update()
    {
        //Making the player horizontal
        Vector3 playerRotation = this.transform.eulerAngles;
        // While the start tilt is being undone, the ball is unparented so it does not swing with
        // the player, and the rest of the frame is skipped.
        if (playerRotation.x > 0)
        {
            playerRotation.x = Mathf.MoveTowards(playerRotation.x, 0.0f, 15f * Time.deltaTime);
            this.transform.eulerAngles = playerRotation;
            ball.parent = null;
            // Only once x reaches 0 does the ball rejoin the player and start spinning.
            if (playerRotation.x <= 0)
            {
                ball.parent = this.transform;
                rotatingBallEffect.enabled = true;
            }
            return;
        }

        //Ball current position
        Vector3 ball_position = ball.localPosition;

        //ROtate player - when the button is pressed
        Vector3 playerEulerRotation = this.transform.eulerAngles;
        // MoveTowardsAngle takes the short way round, so a target of 360 or -45 still turns by 45
        // degrees and not by a full lap.
        playerEulerRotation.z = Mathf.MoveTowardsAngle(playerEulerRotation.z, targetEulerRotation.z,
                                                   rotationSpeed * Time.deltaTime);
        this.transform.eulerAngles = playerEulerRotation;

        //Checks if sphere touches a platform (NOT IN THE MIDDLE)
        float sphereZValue = Sphere.position.z;
        // The 0.15 margin gives a little slack past each edge of the platform before a miss
        // counts.
        float platformPlusBound = currentPlatform.transform.position.z + 
                                  currentPlatform.BoundZ / 2 + 0.15f;
        float platformMinusBound = currentPlatform.transform.position.z - 
                                   currentPlatform.BoundZ / 2 - 0.15f;

        // Passing the far edge while grounded means the jump was never taken; Ball_Ground keeps a
        // mid-air ball from dying here.
        if (sphereZValue > platformPlusBound && Ball_Ground && !death)
        { 
            soundManager.Death_Sound();
            death = true;
        }
        //Checks if sphere goes out of a platform that has no platform
        if (sphereZValue < platformMinusBound && !Ball_Jump && !death)
        {
            soundManager.Death_Sound();
            death = true;
        }

        //Logic decision for the jump,death and the ground
        if (death)
        {
            // Once death is set, jumping and forward motion stop until RetryGame clears the flag.
            Die(ball_position);
        }
        else
        {
            //If input is pressed and ball is not jumping then make the ball jump and check its not falling
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                // One jump per landing: Ball_Ground only turns true again when Fall reaches
                // Ball_DownPosition.
                if (!Ball_Jump && Ball_Ground)
                {
                    Ball_Jump = true;
                    Ball_Ground = false;
                    RotatePlayer();
                    soundManager.Jump_Sound();
                    // A point is scored on each jump that starts, not on landing.
                    scoreHandler.AssignPoint();
                }
            }
            //Jump action
            if (Ball_Jump && !Ball_Ground)
            {
                Jump(ball_position);
            }
            //If not jumping and not on ground then fall!
            if (!Ball_Jump && !Ball_Ground)
            {
                Fall(ball_position);
            }
            //Move the whole plaeyer framework forward
            this.transform.position += Vector3.forward * movementSpeed * Time.deltaTime;
        }
    }

    //Retry screen activation function when sphere dies
    private void Die(Vector3 ball_position)
    {
        if (retryScreen)
        {
            return;
        }

        //Falling action
        ball_position.y -= deathFallSpeed * Time.deltaTime;
        ball.localPosition = ball_position;
        // The retry screen opens only after the ball has dropped below -9 in local space, so the
        // fall stays visible.
        if (ball.localPosition.y < -9f)
        {
            if (death)
            {
                if (!retryScreen)
                {
                    Debug.Log("DIED: Activating Retry Screen");

                    retryScreen = true;
                    gameEventsManager.ActivateRetryScreen();
                    if (!PlayerPrefs.HasKey("Evaluations"))
                    {
                        PlayerPrefs.SetInt("Evaluations", 0);
                    }
                    // Counts deaths across sessions; the rating prompt opens only on the 30th,
                    // 50th and 70th death, and only if the SDK allows it.
                    PlayerPrefs.SetInt("Evaluations", PlayerPrefs.GetInt("Evaluations") + 1);
                    if (ASCSDKInterface.Instance.GetRateFlag())
                    {
                        if (PlayerPrefs.GetInt("Evaluations") == 30 || PlayerPrefs.GetInt("Evaluations") == 50 || PlayerPrefs.GetInt("Evaluations") == 70)
                        {
                            this.evaluation.gameObject.SetActive(true);
                        }
                    }
                    // ADSNum is static and never reset, so it counts deaths for the whole run.
                    // From the 11th death on, multiples of 4 try a video, other even counts try an
                    // interstitial; e.g. 12 tries video, 14 tries an interstitial.
                    ADSNum++;
                    if (ADSNum > 10)
                    {
                        if (ADSNum%4==0 && ASCSDKInterface.Instance.GetVideoFlag())
                        {
                            ASCSDKInterface.Instance.ShowVideo();
                        }
                        else if (ADSNum % 2 == 0 && ASCSDKInterface.Instance.GetIntersFlag())
                        {
                            ASCSDKInterface.Instance.ShowInters("0");
                        }
                    }
                }
            }
        }
    }

    //Jumping action
    private void Jump(Vector3 ball_Position)
    {
        //The jump difference uses Vector3 because of parenting where Spheres parent is players framework
        // Speed grows with the distance left, plus 3 so it never drops to zero; e.g. from -3.65 to
        // -2.25 the speed is 10*1.4+3 = 17 units per second.
        float jumpdif = (10f * (Ball_jumpHeight - ball_Position.y) + 3.0f);
        ball_Position.y = Mathf.MoveTowards(ball_Position.y, Ball_jumpHeight,
                                             jumpdif * Time.deltaTime);
        ball.localPosition = ball_Position;
        //Check if ball touched ball_jumpHeight(Max Height)
        if (ball_Position.y == Ball_jumpHeight)
        {
            Ball_Jump = false;
        }
    }

    //Falling action
    private void Fall(Vector3 ball_Position)
    {
        //Check if ball_Position is not minus the target
        // Same easing as Jump, mirrored toward Ball_DownPosition.
        float jumpdif = (10f * (ball_Position.y - Ball_DownPosition) + 3.0f);
        ball_Position.y = Mathf.MoveTowards(ball_Position.y, Ball_DownPosition, jumpdif * Time.deltaTime);
        ball.localPosition = ball_Position;
        //If it did then change ball_ground(only ground action now (Can Jump now) ) not jumping which must be jump Or  not position the ball Ball_DownPosition
        if (ball_Position.y == Ball_DownPosition)
        {
            Ball_Ground = true;
        }
    }

    //Different position method for when Sphere touches the middle of the Platform
    private void RotatePlayer()
    {
        //Get current quadrant as Int
        int currentQuadrant = currentPlatform.QuadrantValue;
        // Leaves currentIndex unchanged if the current platform is not in the array.
        for (int i = 0; i < platformSpawawner.AllPlatforms.Length; i++)
        {
            if (platformSpawawner.AllPlatforms[i] == currentPlatform)
            {
                currentIndex = i;
            }
        }
        // Throws if the current platform is the last one in the array.
        nextPlatform = platformSpawawner.AllPlatforms[currentIndex+1];

        int nextQuadrant = nextPlatform.QuadrantValue;

        Debug.Log(currentQuadrant + " " + nextQuadrant);

        // Switched before the angle changes, so the edge checks in Update already use the platform
        // being jumped to.
        currentPlatform = nextPlatform;

        if (currentQuadrant == 0 && currentQuadrant == 1)
        {
            RotateAngle(1);
        }
        else if (currentQuadrant == 0 && nextQuadrant == 7)
        {
            RotateAngle(-1);
        }
        else if (currentQuadrant == 7 && nextQuadrant == 0)
        {
            RotateAngle(1);
        }
        else if(currentQuadrant == 7 && nextQuadrant == 6)
        {
            RotateAngle(-1);
        }
        else if(currentQuadrant < nextQuadrant)
        {
            RotateAngle(1);
        }
        else
        {
            RotateAngle(-1);
        }

    }
    
    //Repositioning method of framework of Player
    public void RespawnFromCurrent()
    {
        platformSpawawner.RespawnAll(currentPlatform);
        // Resets the lookup start to match the respawned array.
        currentIndex = 0;
    }

    //Multiplying the angles for the seperated platform Middles
    private void RotateAngle(int multiplier)
    {
        // Each quadrant value is one 45 degree step, so eight steps make a full turn.
        targetEulerRotation.z += (45 * multiplier);
    }
}
