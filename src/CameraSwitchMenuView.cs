using UnityEngine;

/// <summary>
/// Slides the camera on x between its start and -20 when a side menu opens or closes, and sends the
/// SDK init, exit and game-data calls.
/// </summary>
public class CameraSwitchMenuView : MonoBehaviour
{
    private float switchXValue = -20;
    private float startXValue;

    //By default it is opened or it should be null, so false
    public bool switchMenu = false;

    //Slider speed
    private float switchSpeed = 2;

    private float lerper;
    //GameObject Position
    private Vector3 objectPosition;

    //To get console if the Main Menu is still on the screen
    //Has to do with the Android button custom pop up
    private GameEventsManager gameEventsManager;
    private void Awake()
    {
        // SDK init and game-data type 3 are sent once, when the camera loads.
        ASCSDKInterface.Instance.Init();
        SubmitGameDataAfferent(3);
    }
    void Start()
    {
        //Function to becoming gameEventsManager variable and its scripts
        gameEventsManager = FindObjectOfType<GameEventsManager>();

    }

    void Update()
    {
        //Gets the Object Position - This script has to be attatched to the camera object
        objectPosition = transform.position;

        //If the shop is to be opened and the object position is not already at the switchMenu value then continue
        if (switchMenu && objectPosition.x != switchXValue)
        {
            //Camera go left animation
            MoveCamera(true);
        }

        //Same as above but for closing
        if (!switchMenu && objectPosition.x != startXValue)
        {
            MoveCamera(false);

            // objectPosition is checked after MoveCamera, so the main menu state comes back in the
            // same frame the camera reaches its start.
            if (objectPosition.x == startXValue && gameEventsManager.ActiveMenu != 0)
            {
                gameEventsManager.ActiveMenu = 0;
            }
        }

        //Transforms position of object according to its variables
        transform.position = objectPosition;

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ASCSDKInterface.Instance.SDKExit();
            SubmitGameDataAfferent(5);
        }
    }
    private void SubmitGameDataAfferent(int type)
    {
        ASCExtraGameData data = new ASCExtraGameData();
        data.dataType = type;
        data.roleID = "role01";
        data.roleName = "role01";
        data.roleLevel = "10";
        data.serverID = 1;
        data.serverName = "asc";
        data.moneyNum = 1;
        // Only the seconds part of the current time is sent, 0 to 59.
        data.roleCreateTime = System.DateTime.Now.Second.ToString();
        data.roleLevelUpTime = System.DateTime.Now.Second.ToString();
        ASCSDKInterface.Instance.SubmitGameData(data);
    }

    //Actual lerping
    private void MoveCamera(bool left)
    {
        if (left)
        {
            lerper += Time.deltaTime * switchSpeed;
        }
        else
        {
            lerper -= Time.deltaTime * switchSpeed;
        }

        lerper = Mathf.Clamp(lerper, 0, 1);
        // startXValue is never assigned, so it stays 0.
        objectPosition.x = Mathf.Lerp(startXValue, switchXValue, lerper);
    }
}
