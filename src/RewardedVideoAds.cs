/*
 * Singleton that shows rewarded videos through Unity Ads and pays out according to which button
 * started the video. Each Click method sets flags before calling ShowRewardedVideo, and
 * HandleShowResult reads them when the video finishes. A reward-box video grants a random fuel or
 * money amount and raises events for the Rewards panel, a vehicle-unlock video raises
 * UnlockVehicleVideoDone, a custom video grants the amounts passed in, and otherwise a fixed fuel
 * or money amount is given. Skipped or failed videos show a dialog instead, and RefreshCoins is
 * raised after every result.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardedVideoAds : MonoBehaviour
{
    public static RewardedVideoAds instance { get; private set; }
    private int clickedFuelOrMoney;

    private bool clickedRewards;
    [HideInInspector]
    public int rewardsOpened;

    private bool clickedUnlockVehicle;
    private bool clickedCustom;

    [HideInInspector]
    public int customFuel;
    [HideInInspector]
    public int customMoney;

    private int fuelOrMoney; // 0 = fuel, 1 = money

    [HideInInspector]
    public int howMuchToGive;

    private string gameId = "YOUR_UNITY_ADS_GAME_ID";

    private int moneyToGive = 150;
    private int fuelToGive = 4;
    
    private void Awake()
    {
        // A second instance destroys its own GameObject, so instance keeps pointing at the first
        // one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(gameId, false);
    }

    void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // The dialog call is wrapped so that any exception it throws is swallowed.
            try
            {
                Dialogs.instance.ShowDialogs(3, false, 0, false);
            }
            catch { }
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // The flags are checked in a fixed order: reward box first, then vehicle unlock,
                // then custom, then the plain fuel or money choice.
                if (clickedRewards == true)
                {
                    rewardsOpened++;

                    if (fuelOrMoney == 0)
                    {
                        SaveSystem.AddFuel(howMuchToGive, false);
                        // The kind-specific event is raised before RefreshRewards so the listener
                        // knows what was given when it builds its label.
                        EventManager.Trigger("RefreshRewardsFuel");
                    }
                    else
                    {
                        SaveSystem.AddMoney(howMuchToGive, false);
                        EventManager.Trigger("RefreshRewardsMoney");
                    }
                    EventManager.Trigger("RefreshRewards");
                }
                else if (clickedUnlockVehicle)
                {
                    EventManager.Trigger("UnlockVehicleVideoDone");
                }
                else if (clickedCustom == true)
                {
                    // Fuel takes precedence: money is granted only when customFuel is 0 or less.
                    if(customFuel > 0)
                    {
                        SaveSystem.AddFuel(customFuel, false);
                    }else if(customMoney > 0)
                    {
                        SaveSystem.AddMoney(customMoney, false);
                    }
                }
                else
                {
                    // A clickedFuelOrMoney of 0 gives 4 fuel and 1 gives 150 money.
                    if (clickedFuelOrMoney == 0)
                    {
                        SaveSystem.AddFuel(fuelToGive, false);
                    }
                    else
                    {
                        SaveSystem.AddMoney(moneyToGive, false);
                    }
                }
                break;

            case ShowResult.Skipped:
                try
                {
                    Dialogs.instance.ShowDialogs(3, false, 0, false);
                }
                catch { }
                break;

            case ShowResult.Failed:
                try
                {
                    Dialogs.instance.ShowDialogs(3, false, 0, false);
                }
                catch { }
                break;
        }

        EventManager.Trigger("RefreshCoins");
    }

    public void ClickWatchVideo()
    {
        clickedRewards = false;
        clickedUnlockVehicle = false;
        clickedCustom = false;
        ShowRewardedVideo();
    }

    public void ClickWatchVideoForMoney()
    {
        clickedRewards = false;
        clickedUnlockVehicle = false;
        clickedCustom = false;
        clickedFuelOrMoney = 1;
        ShowRewardedVideo();
    }
    public void ClickWatchVideoForFuel()
    {
        clickedRewards = false;
        clickedUnlockVehicle = false;
        clickedCustom = false;
        clickedFuelOrMoney = 0;
        ShowRewardedVideo();
    }
    public void ClickWatchVideoForVehicleUnlock()
    {
        clickedRewards = false;
        clickedCustom = false;
        clickedUnlockVehicle = true;
        ShowRewardedVideo();
    }

    public void ClickWatchVideoAddCustom(int fuel, int money)
    {
        clickedRewards = false;
        clickedUnlockVehicle = false;
        clickedCustom = true;
        customFuel = fuel;
        customMoney = money;
        ShowRewardedVideo();
    }

    public void ClickReward()
    {
        clickedRewards = true;
        clickedUnlockVehicle = false;

        // Random.Range with ints excludes its maximum, so this yields 1 to 99; 51 to 99 picks
        // money and 1 to 50 picks fuel, an almost even split.
        fuelOrMoney = UnityEngine.Random.Range(1, 100);
        if(fuelOrMoney > 50)
        {
            fuelOrMoney = 1;
        }
        else
        {
            fuelOrMoney = 0;
        }

        if(fuelOrMoney == 0)
        {
            // Fuel comes out as 2, 3 or 4 and money as 90 to 229, since both upper bounds are
            // exclusive.
            howMuchToGive = UnityEngine.Random.Range(2, 5);
        }
        else
        {
            howMuchToGive = UnityEngine.Random.Range(90, 230);
        }

        ShowRewardedVideo();
    }
}
