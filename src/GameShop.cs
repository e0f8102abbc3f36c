using UnityEngine;

/// <summary>
/// Vertical scrolling ball shop: lays out one item for each ball texture in two columns and moves
/// the camera between the first and last rows.
/// </summary>
public class GameShop : MonoBehaviour
{
    //Script with task to buy for platforms
    public GameObject firstPlatform;
    public Buy buyScript;

    //Managers
    public ShopManager shopManager;
    public ScoreHandler scoreHandler;

    //Amount of children the prefab has/declared how much platforms ingame which is scalable
    private int numberOfPlatforms;

    //Camera view that displays the platforms
    public Transform cameraView;

    //The start and end position on Y and Z axis for the cam view
    private float camStartY;
    private float camStartZ;

    private float camEndY;
    private float camEndZ;

    //Linear Interpolation for Scrolling
    public float lerper;

    //Touch values(on drag)
    private Vector2 currentPosition;
    private Vector2 deltaPosition;
    private Vector2 lastPosition;

    //Scrolling values(on touch click/press)
    private Vector2 Scroll_currentPosition;
    private Vector2 Scroll_deltaPosition;
    private Vector2 Scroll_lastPosition;

    //Controls beauty
    private float lerpPower;
    //Timer how much time finger is holded
    private float HoldTimer;
    //Variation Y axis so that the object would be repositioned by X and Z but not Y if pressed too long
    private float holdYvariation;
    //Shop items int array
    private ShopItem[] shopItems;

    //How many platform rows/columns are gonna be placed
    private int columns = 2;

    //Distance between the platforms on X axis
    public float offsetx = 2.5f;
    //Distance between the platforms on Z axis
    public float varz = .5f;

    //Camera offset to the last platform on Y axis
    public float camOffsetY = 0.8f;
    //Camera offset to the last platform on Z axis
    public float camOffsetZ = -4.8f;

    //Sets how fast the view scrolls
    private float swipeSpeed = 0.05f;
    //How far the platforms will be seperated from each other
    public float vary = 1.55f;
    //Max hold time if finger holded until then then is be clicking not swiping
    private float maxHoldTime = 0.12f;

    //Executes this on start of shop
    void Start()
    {
        //Gets start position
        camStartY = cameraView.position.y;
        camStartZ = cameraView.position.z;

        //Getting number of platforms as int
        numberOfPlatforms = shopManager.ballTextures.Length;
        //Amount of the scripts inside platforms
        shopItems = new ShopItem[numberOfPlatforms];
        //Method to generate platforms
        GeneratePlatforms();
        //Disable until the menu is opened
        this.enabled = false;
    }

    void Update()
    {
        //If we click the mouse start duration until we release it
        if (Input.GetMouseButtonDown(0))
        {
            Scroll_deltaPosition = Input.mousePosition;
            Scroll_lastPosition = Input.mousePosition;
            Scroll_currentPosition = Input.mousePosition;
            //Timer used so that it does not scroll when it gets clicked
            HoldTimer = 0;
        }

        //Function executed as long as mouse is pressed
        if (Input.GetMouseButton(0))
        {
            //Same as swipe delta but its for the scroll
            ScrollDelta();

            //Deltaposition is difference from finger position when pressed and its changed      USED FOR SWIPE
            deltaPosition = Input.mousePosition;
            //Last position is last frame position of the finger
            lastPosition = Input.mousePosition;
            //Current position is right now position of the finger
            currentPosition = Input.mousePosition;

            //LEFT or RIGHT scroll
            lerper -= Scroll_deltaPosition.y / (numberOfPlatforms / columns) * swipeSpeed * Time.deltaTime * 25;

            //High velocity ot the controls
            lerpPower = Mathf.MoveTowards(lerpPower, 0, swipeSpeed * Time.deltaTime / (numberOfPlatforms / columns) * 10);

            //Increase the timer
            HoldTimer += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            //This is so it wont be boosting with just 1 pressed and then boosting fast with too much velocity
            SwipeDelta();

            //If Timer is smaller than max hold time to count its a tap not pressing then execute this
            if (HoldTimer < maxHoldTime)
            {
                //If without drag
                if (deltaPosition.y == Scroll_deltaPosition.y)
                {
                    //Do call the buy script
                    this.Buy(Input.mousePosition);
                }
            }

            //Controls lerping velocity 
            lerpPower -= deltaPosition.y / (numberOfPlatforms / columns) * Time.deltaTime * swipeSpeed * 40;

            //Reset timer after it gets released
            HoldTimer = 0;
        }

        lerpPower = Mathf.MoveTowards(lerpPower, 0, Time.deltaTime * swipeSpeed / (numberOfPlatforms / columns) * 3f);

        //Clamps controls
        float maxLerpPower = swipeSpeed / (numberOfPlatforms / columns) * 5f;
        lerpPower = Mathf.Clamp(lerpPower, -maxLerpPower, maxLerpPower);

        lerper += lerpPower;
        // lerper runs from 0 to 1 between the start height and camEndY.
        lerper = Mathf.Clamp(lerper, 0, 1);

        //Moving y position of the camera view that is playing script is attached to
        Vector3 cameraPos = cameraView.position;
        cameraPos.y = Mathf.Lerp(camStartY, camEndY, lerper);
        cameraView.position = cameraPos;
    }

    //Swipe function
    private void SwipeDelta()
    {
        currentPosition = Input.mousePosition;
        deltaPosition = currentPosition - lastPosition;
        lastPosition = currentPosition;
    }

    //Scroll function for the game... when the mouse is pressed it scrolls
    private void ScrollDelta()
    {
        Scroll_currentPosition = Input.mousePosition;
        Scroll_deltaPosition = Scroll_currentPosition - Scroll_lastPosition;
        Scroll_lastPosition = Scroll_currentPosition;
    }

    //Buy function
    private void Buy(Vector2 buyCoordinates)
    {
        //Sends it to the raycast to buy script
        //Raycast function is on buyScript which is attached to the Canvas game object
        buyScript.RaycastToBuy(buyCoordinates);
    }

    //Generates platforms otherwise its complex to position them
    public void GeneratePlatforms()
    {
        //Has to be set at one
        int columnCounterSet = 1;
        //Rows are also in the NEGATIVE end, not only in the positive so we declare variable y
        int y = 0;

        //Setting the first child from the prefab
        shopItems[0] = firstPlatform.GetComponentInChildren<ShopItem>();

        //As many times as platform parent has childs -1 do the loop
        for (int i = 0; i < numberOfPlatforms - 1; i++)
        {
            //Create the prefab and set all the child children
            GameObject platformClone = Instantiate(firstPlatform, firstPlatform.transform.position,
                                                   firstPlatform.transform.rotation) as GameObject;
            //Getting the script
            shopItems[i + 1] = platformClone.GetComponentInChildren<ShopItem>();


            platformClone.transform.parent = this.transform;

            Vector3 clonePos = platformClone.transform.position;
            clonePos.x = clonePos.x + offsetx * columnCounterSet;
            // Each row goes lower and nearer to the camera.
            clonePos.y = clonePos.y - (y * vary);
            clonePos.z = clonePos.z - (y * varz);

            platformClone.transform.position = clonePos;

            columnCounterSet++;

            //Columns are 2 so when if checks that we have done the first row from the pair then repositions y and x by the offset
            if (columnCounterSet == columns)
            {
                columnCounterSet = 0;

                y++;
            }
            //Last 6 are not visible so we declare them by -6 for checking and assigning the offset maximum
            if (i == numberOfPlatforms - 6)
            {
                camEndY = clonePos.y + camOffsetY;

                camEndZ = clonePos.z + camOffsetZ;
            }
        }

        //Method to assign textures to the platforms
        AssignBallTextures();
    }

    //Shop fills the textures from its own script since colorFiller script is attatched to the Platform
    private void AssignBallTextures()
    {
        //How many platforms are saved to a designated string in player prefabs
        string[] ballsOwned_IDs = scoreHandler.Balls_Unlocked.Split(',');

        //String to int
        int[] ballUnlocked_IDs = new int[ballsOwned_IDs.Length];

        //By amount of strings -1(end of the array is a string too, so we need only numbers)
        for (int i = 0; i < (ballsOwned_IDs.Length - 1); i++)
        {
            //ALL  Declared/Unlocked Ball ints
            ballUnlocked_IDs[i] = int.Parse(ballsOwned_IDs[i]);
        }

        //Getting the required amount of balls by the length of all platforms
        for (int i = 0; i < shopItems.Length; i++)
        {
            //Changing texture and corresponding Item ID
            shopItems[i].SetTexture(shopManager.ballTextures[i], i, shopManager.ballPrice[i]);
        }

        // Every ID must be below the texture count or the index throws.
        foreach (int j in ballUnlocked_IDs)
        {
            //This function is for platforms to setup first ball on start AND to colorball which has been already unlocked
            shopItems[j].AlreadyBought_Function();
        }

        //We are at the currently unlocked platform and we setup its look according to the pressed/unlocked platform
        shopItems[scoreHandler.CurrentUsingBallID].ActivateShopItem();
    }
}
