// Stand-in for the ASC ad/channel SDK (ASCSDKInterface, ASCExtraGameData): the outside SDK is not
// here. It logs each call, keeps what it was sent, answers that ads are ready and rating is
// allowed, and quits the application on SDKExit.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ASCExtraGameData
{
    public int dataType;
    public string roleID, roleName, roleLevel, serverName, roleCreateTime, roleLevelUpTime;
    public int serverID, moneyNum;
}

public class ASCSDKInterface
{
    public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();

    public bool initialized;
    public readonly List<ASCExtraGameData> gameData = new List<ASCExtraGameData>();
    public int videos, interstitials;

    public void Init()
    {
        initialized = true;
        Console.WriteLine("SDK: init");
    }

    public void SubmitGameData(ASCExtraGameData data)
    {
        gameData.Add(data);
        Console.WriteLine($"SDK: game data type {data.dataType} ({data.roleName}, server {data.serverName})");
    }

    public bool GetRateFlag() => true;
    public bool GetVideoFlag() => true;
    public bool GetIntersFlag() => true;

    public void ShowVideo()
    {
        videos++;
        Console.WriteLine("SDK: video ad");
    }

    public void ShowInters(string place)
    {
        interstitials++;
        Console.WriteLine("SDK: interstitial ad " + place);
    }

    public void SDKExit()
    {
        Console.WriteLine("SDK: exit");
        Application.Quit();
    }
}
