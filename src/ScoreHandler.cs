/*
 * Holds the current score and the stats kept in PlayerPrefs: high score, special-point currency,
 * games played, the chosen ball and the unlocked-ball list. Regular points also count toward the
 * next ambient color change. Choosing a ball notifies subscribers through OnBallSelected.
 */
using System;
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{
    public Action<ShopItem> OnBallSelected;

    public int Score, HighScore, SpecialScore;
    public int GamesPlayed;
    public static int ChangeColorEachXPoints;
    public int ColorChangeValue;

    public LightManager lightManager;

    public int CurrentUsingBallID;
    /// <summary>
    /// A comma-terminated list of unlocked ball ids with ball 0 unlocked by default. BuyItem
    /// appends to it, so "0," becomes "0,3,".
    /// </summary>
    public string Balls_Unlocked = "0,";
    

    void Awake()
    {
        HighScore = PlayerPrefs.GetInt("HighScore");
        SpecialScore = PlayerPrefs.GetInt("SpecialScore");
        GamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        CurrentUsingBallID = PlayerPrefs.GetInt("UsingBall");
        Load_BallsUnlocked();    
    }

    void Update()
    {
        // Saved as soon as the score passes it, so a round cut short still keeps the record.
        if(Score > HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt("HighScore", HighScore);
        }
    }

    public void AssignPoint()
    {
        Score++;
        ColorChangeValue++;

        // The test is strictly greater, so the color changes every X + 1 points. With X = 10 the
        // counter reaches 11 on the 11th point and resets to 0, and the color changes again on the
        // 22nd.
        if(ColorChangeValue > ChangeColorEachXPoints)
        {
            ColorChangeValue = 0;
            lightManager.ChangeTargetColor();
        }
    }

    public void AssignSpecialPoint()
    {
        // Special points add to the score but not to the color counter.
        Score++;
        SpecialScore++;
        PlayerPrefs.SetInt("SpecialScore", SpecialScore);
    }

    public void GamesPlayed_AddScore()
    {       
        GamesPlayed++;
        PlayerPrefs.SetInt("GamesPlayed", GamesPlayed);       
    }

    public void SetChangeColorXValues(int value)
    {
        ChangeColorEachXPoints = value;
    }

    public void BuyItem(int value, int itemId)
    {
        // The balance is not checked here; ShopItem.BuyObject checks it before calling.
        SpecialScore -= value;
        PlayerPrefs.SetInt("SpecialScore", SpecialScore);

        Balls_Unlocked += itemId + ",";
        Save_BallsUnlocked();
    }

    public void Save_BallsUnlocked()
    {
        PlayerPrefs.SetString("Balls_Unlocked", Balls_Unlocked);
    }
    
    public void Load_BallsUnlocked()
    {
        string loadThis = PlayerPrefs.GetString("Balls_Unlocked");
        // PlayerPrefs returns an empty string for a missing key, and then the default "0," stays.
        if(loadThis != string.Empty)
        {
            Balls_Unlocked = loadThis;
        }                
    }

    public void SaveUsingBallID(int id, ShopItem selectedItem)
    {
        CurrentUsingBallID = id;
        PlayerPrefs.SetInt("UsingBall", CurrentUsingBallID);

        if (OnBallSelected != null)
        {
            OnBallSelected(selectedItem);
        }
    }
}
