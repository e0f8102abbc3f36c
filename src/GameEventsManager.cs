using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Holds the menu state in ActiveMenu: 0 main menu, 1 playing, 2 retry screen, 3 shop, 4 settings.
/// Each open or close method returns early unless that state is current, so one tap cannot run it
/// twice.
/// </summary>
public class GameEventsManager : MonoBehaviour
{
    //Everything in the scene that has a script on it
    public ScoreHandler scoreHandler;
    public PlatformSpawner platformSpawner;
    public LightManager lightManager;
    public SoundsManager soundManager;
    public Leaderboard leaderboard;

    //Scripts
    public GameControls gameControls;
    //The Sphere on game start
    public Transform ballTransform;
    public Transform playerTransform;
    public Transform sphereTransform;
    public Transform platformsContainer;
    public Text gameplay_Score;


    //Fade Effects
    public ColorFadeEffect gameplay_Score_FadeFX;

    public SpawnFromAboveEffect specialPointScoreEffect;

    public CameraSwitchMenuView cameraSwitchViewEffect;

    public ConstantFadeEffect menu_TapToPlay_ConstantFadeFX;
    //Canvases Texts
    public Text menu_specialScorePoints;
    public Text menu_gamesPlayedPoints;
    public Text menu_HighScorePoints;
    //Starting label texts
    private string GamesPlayedPrefix;
    private string HighScorePrefix;

    //Shop Menu FX
    public SpawnFromAboveEffect shop_menu_SpawnFX;
    public SpawnFromAboveEffect shop_view_SpawnFX;
    public GameShop gameShop;
    //Shop Ball Demo
    public GameObject shopBall;

    //Retry Menu
    public GameObject retry_Menu;
    public Text retry_ScorePoints;
    public Text retry_HighScorePoints;

    //Menu Settings FX
    public SpawnFromAboveEffect Settings_MenuSpawnFX;

    //Fade groups
    public FadeGroupEffect main_Menu_FadeFX;
    public FadeGroupEffect retry_Menu_FadeFX;

    //Current Active Screen
    public int ActiveMenu;

    public bool debugStartGame;
    
    //Player Positions
    private Vector3 playerStartPos;
    private Vector3 playerStartRot;
    public Animator GoldText;

    void Start()
    {
        // Sets the frame rate that all the per-frame lerps and timers here run at.
        Application.targetFrameRate = 60;

        gameplay_Score_FadeFX.TriggerFading(0, 0, 1);
        main_Menu_FadeFX.FadeAllElements(0, 1, 1);

        // The labels keep their starting text as a prefix, and the live number is added after it
        // each frame.
        GamesPlayedPrefix = menu_gamesPlayedPoints.text;
        HighScorePrefix = menu_HighScorePoints.text;

        // Taken at Start, before any tilt or movement, so RetryGame can restore the starting
        // height and rotation.
        playerStartPos = gameControls.transform.position;
        playerStartRot = gameControls.transform.eulerAngles;
    }
    public void  Golds()
    {
        GoldText.Play("GoldAnim",-1,0f);
    }

    void Update()
    {

        //If in main menu show coins count and high score
        if(ActiveMenu == 0)
        {
            menu_gamesPlayedPoints.text = GamesPlayedPrefix + scoreHandler.GamesPlayed;
            menu_HighScorePoints.text = HighScorePrefix + scoreHandler.HighScore;
        }
        //If in TheGame show the current score
        if (ActiveMenu == 1)
        {
            gameplay_Score.text = scoreHandler.Score.ToString();
        }
        //Show final score and the highscore aswell as the special points
        if (ActiveMenu == 2)
        {
            retry_ScorePoints.text = scoreHandler.Score.ToString();
            retry_HighScorePoints.text = scoreHandler.HighScore.ToString();
        }

        //Special Points in every single screen
        menu_specialScorePoints.text = scoreHandler.SpecialScore.ToString();


        //MOBILE SCREEN TAP_UP 
        foreach (Touch touch in Input.touches)
        {
            //If Main Menu
            if (ActiveMenu == 0)
            {
                //If Button is not pressed then start the game!
                if (ClickObject() == null || ClickObject().GetComponent<Button>() == null)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        StartGame();
                        ActiveMenu = 1;
                    }
                }
            }
        }

        //DEBUG for the development
        if (debugStartGame)
        {
            ActiveMenu = 1;
            StartGame();
            debugStartGame = false;
        }
    }
    //Gets the object it the screen where the Raycast is
    public GameObject ClickObject()
    {
        // With no touches the raycast is made at (0,0).
        PointerEventData pointerData = new PointerEventData(EventSystem.current)
        {
            position = new Vector2(Input.touchCount > 0 ? Input.GetTouch(0).position.x : 0, Input.touchCount > 0 ? Input.GetTouch(0).position.y : 0)
        };

        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);

        return results.Count > 0 ? results[0].gameObject : null;
    }

    //All fade effects for starting the game
    public void StartGame()
    {
        soundManager.Start_Sound();
        ActiveMenu = 1;
        gameplay_Score_FadeFX.TriggerFading(0, 1, 3);
        main_Menu_FadeFX.FadeAllElements(1, 0, 3);
        ballTransform.parent = playerTransform;
        gameControls.enabled = true;

        menu_TapToPlay_ConstantFadeFX.disableFading = true;
        specialPointScoreEffect.OutIn = !specialPointScoreEffect.OutIn;

        scoreHandler.GamesPlayed_AddScore();
    }

    //Opening and destroying all neccesary effects for the game and for starting retry screen
    public void ActivateRetryScreen()
    {
        if (ActiveMenu != 1)
        {
            return;
        }

        // The score is reported to the leaderboard once, on the switch from playing to retry.
        leaderboard.reportScore(scoreHandler.Score);

        retry_Menu.SetActive(true);
        ActiveMenu = 2;
        specialPointScoreEffect.OutIn = !specialPointScoreEffect.OutIn;
        gameplay_Score_FadeFX.TriggerFading(1, 0, 3);
        retry_Menu_FadeFX.FadeAllElements(0, 1, 1);
    }

    //Resets the game and returns to the main menu
    public void RetryGame()
    {
        if (ActiveMenu != 2)
        {
            return;
        }

        retry_Menu.SetActive(false);
        ActiveMenu = 0;

        //Activating effects which are concerning the main menu
        main_Menu_FadeFX.FadeAllElements(0, 1, 3);
        menu_TapToPlay_ConstantFadeFX.disableFading = false;
        menu_TapToPlay_ConstantFadeFX.disabledEffect = false;

        //Resets colors for the new game... Same for all other Resets
        gameControls.death = false;
        gameControls.retryScreen = false;

        gameControls.Ball_Jump = false;
        gameControls.Ball_Ground = true;

        gameControls.enabled = false;

        gameControls.targetEulerRotation = Vector3.zero;
        gameControls.transform.eulerAngles = Vector3.zero;

        gameControls.currentPlatform.ForceReset();

        //Resets all player positions and rotations
        Vector3 playerPos = gameControls.transform.position;
        playerPos.y = playerStartPos.y;
        // The player is put back at the current platform's z plus the starting z offset, which
        // lines it up with the platform it respawns from.
        playerPos.z = gameControls.currentPlatform.transform.position.z + playerStartPos.z;
        gameControls.transform.position = playerPos;

        Vector3 spherePos = ballTransform.localPosition;
        spherePos.x = 0;
        spherePos.y = gameControls.Ball_DownPosition;
        ballTransform.localPosition = spherePos;
        // The ball is unparented again; StartGame reparents it when the next round begins.
        ballTransform.parent = null;
        gameControls.rotatingBallEffect.enabled = false;

        gameControls.transform.eulerAngles = playerStartRot;

        //DELETING ALL GAMEOBJECTS WITH SPECIAL TAG
        GameObject[] SpecialTag = GameObject.FindGameObjectsWithTag("SpecialPoint");
        for (int i = 0; i < SpecialTag.Length; i++)
        {
            // Destroy takes effect at the end of the frame, so the object is also disabled to hide
            // it right away.
            Destroy(SpecialTag[i]);
            SpecialTag[i].SetActive(false);
        }

        //Resets all the scores
        gameControls.RespawnFromCurrent();
        scoreHandler.Score = 0;
        scoreHandler.ColorChangeValue = 0;
        lightManager.ResetColorToOriginal();
    }

    //REALLY IMPORTANT NO-IN-GAME MENU ACTIVITIES
    public void RateGame()
    {

        // Store and share links open only from the main menu or the retry screen, never during
        // play.
        if (ActiveMenu == 0 || ActiveMenu == 2)
        {
            Application.OpenURL(platformSpawner.StoreGameURL);
        }
    }

    //Link for share if its being used at all!
    public void ShareGame()
    {

        if (ActiveMenu == 0 || ActiveMenu == 2)
        {
            string facebookUrl = "https://www.facebook.com/sharer/sharer.php?u=";

            Application.OpenURL(facebookUrl + platformSpawner.StoreGameURL);
        }
    }
    //FacebookURL - this is a webpage where the game is posted on
    public void OpenFacebookFanPage()
    {
        Application.OpenURL(platformSpawner.FacebookUrl);
    }
    //Twitter social wep page for the developer
    public void OpenTwitterFanPage()
    {
        Application.OpenURL(platformSpawner.TwitterURL);
    }


    //Open Shop Menu
    public void ShopMenuActivate()
    {
        if (ActiveMenu != 0)
        {
            return;
        }

        soundManager.Menu_Sound();
        // ActiveMenu goes back to 0 in CameraSwitchMenuView once the camera has slid home, not
        // here.
        ActiveMenu = 3;
        shop_menu_SpawnFX.OutIn = false;
        main_Menu_FadeFX.FadeAllElements(1, 0, 3);
        menu_TapToPlay_ConstantFadeFX.disabledEffect = true;
        cameraSwitchViewEffect.switchMenu = true;

        shop_view_SpawnFX.OutIn = false;
        // The shop opens slower (0.5) than it closes (0.2).
        shop_view_SpawnFX.lerpTime = 0.5f;

        gameShop.enabled = true;
        shopBall.SetActive(true);
    }

    //Close shop menu
    public void ShopMenuDeactivate()
    {
        if (ActiveMenu != 3)
        {
            return;
        }

        soundManager.Menu_Sound();
        shop_menu_SpawnFX.OutIn = true;
        main_Menu_FadeFX.FadeAllElements(0, 1, 1);
        menu_TapToPlay_ConstantFadeFX.disabledEffect = false;
        menu_TapToPlay_ConstantFadeFX.disableFading = false;
        cameraSwitchViewEffect.switchMenu = false;

        shop_view_SpawnFX.OutIn = true;
        shop_view_SpawnFX.lerpTime = 0.2f;

        gameShop.enabled = false;
        shopBall.SetActive(false);
    }

    //Open Settings menu
    public void SettingsMenuActivate()
    {
        if (ActiveMenu != 0)
        {
            return;
        }

        ActiveMenu = 4;

        soundManager.Menu_Sound();
        Settings_MenuSpawnFX.OutIn = false;
        main_Menu_FadeFX.FadeAllElements(1, 0, 3);
        menu_TapToPlay_ConstantFadeFX.disabledEffect = true;
        cameraSwitchViewEffect.switchMenu = true;
    }

    //Close Settings menu
    public void SettingsMenuDeactivate()
    {
        if (ActiveMenu != 4)
        {
            return;
        }

        soundManager.Menu_Sound();
        Settings_MenuSpawnFX.OutIn = true;
        main_Menu_FadeFX.FadeAllElements(0, 1, 1);
        menu_TapToPlay_ConstantFadeFX.disabledEffect = false;
        menu_TapToPlay_ConstantFadeFX.disableFading = false;
        cameraSwitchViewEffect.switchMenu = false;
    }
}
