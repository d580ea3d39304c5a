/*
 * Shows one vehicle at a time in the garage and lets the player unlock it with money or by
 * watching rewarded videos. active is the index of the shown child of vehiclesParent and is
 * mirrored into Data.selectedVehicle. RefreshView activates only that child, silences its
 * acceleration audio, points the orbit camera at it and shows the unlock panel if the vehicle is
 * locked. Video unlocks complete through the UnlockVehicleVideoDone event, which is listened for
 * only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageController : MonoBehaviour
{
    [Header("Script References")]
    public VehiclesHolder VehiclesHolder;

    [Header("Ultimate Orbit Camera")]
    public UltimateOrbitCamera uoc;

    [Header("Vehicles Parent")]
    public Transform vehiclesParent;

    [Header("Unlock GUI")]
    public GameObject unlockHolder;
    public Text buyMoneyPrice;
    public GameObject buyVideos;

    private int active; 

    private int i;

    void OnEnable()
    {
        // The ad component raises this event when a vehicle-unlock video finishes.
        EventManager.StartListening("UnlockVehicleVideoDone", UnlockVehicleVideoDone);

        // A selectedVehicle of -1 means none has been chosen, so the first vehicle is used.
        if (Data.selectedVehicle == -1)
        {
            active = 0;
            Data.selectedVehicle = active;
        }
        // The garage opens on the vehicle chosen before, e.g. when coming back from a race.
        active = Data.selectedVehicle;

        GetVehicles();

        RefreshView();
    }

    void OnDisable()
    {
        EventManager.StopListening("UnlockVehicleVideoDone", UnlockVehicleVideoDone);
    }


    void GetVehicles()
    {
        i = 0;
        foreach (Transform vehicle in vehiclesParent)
        {
            if (i == active)
            {
                vehicle.gameObject.SetActive(true);
            }
            else
            {
                vehicle.gameObject.SetActive(false);
            }
            i++;
        }
    }

    void DisableCarSound(Transform t)
    {
        // Each child under Audios whose name contains acceleration, in any case, has its
        // AudioSource disabled; the vehicle needs a child named Audios for this loop to run.
        Transform audios = t.Find("Audios");
        foreach (Transform a in audios)
        {
            if (a.name.ToLower().Contains("acceleration") && a.GetComponent<AudioSource>() != null)
            {
                a.GetComponent<AudioSource>().enabled = false;
            }
        }
    }

    void RefreshView()
    {
        Data.selectedVehicle = active;

        i = 0;
        while (i < vehiclesParent.childCount)
        {
            if (i == active)
            {
                vehiclesParent.GetChild(i).gameObject.SetActive(true);
                DisableCarSound(vehiclesParent.GetChild(i));
            }
            else
            {
                vehiclesParent.GetChild(i).gameObject.SetActive(false);
            }
            i++;
        }

        uoc.target = vehiclesParent.GetChild(active);

        if (SaveSystem.IsVehicleUnlocked(active))
        {
            unlockHolder.SetActive(false);
        }
        else
        {
            unlockHolder.SetActive(true);
            // Prices are indexed by the same child order as vehiclesParent, so prices needs an
            // entry for every vehicle.
            buyMoneyPrice.text = "" + VehiclesHolder.prices[active];
            buyVideos.GetComponentInChildren<Text>().text = "WATCH " + SaveSystem.GetUnlockVehicleVideo(active) + "\nADS TO UNLOCK";
        }
    }

    public void ClickNext()
    {
        active++;
        if (active >= vehiclesParent.childCount)
        {
            active = 0;
        }
        
        RefreshView();
    }

    public void ClickPrevious()
    {
        active--;
        if (active < 0)
        {
            active = vehiclesParent.childCount - 1;
        }

        RefreshView();
    }

    public void ClickBuyMoney()
    {
        if(SaveSystem.GetCurrentMoney() >= VehiclesHolder.prices[active])
        {
            SaveSystem.AddMoney(-VehiclesHolder.prices[active], false);
            SaveSystem.UnlockVehicle(active);
            RefreshView();
        }
        else
        {
            ShowDialog.instance.NotEnoughMoney();
        }
    }

    public void ClickBuyVideo()
    {
        RewardedVideoAds.instance.ClickWatchVideoForVehicleUnlock();
    }

    public void UnlockVehicleVideoDone()
    {
        // Passes -1 for the vehicle's video count, and the vehicle is unlocked only once that
        // count reads 0.
        SaveSystem.SetUnlockVehicleVideo(active, -1);
        if (SaveSystem.GetUnlockVehicleVideo(active) == 0)
        {
            SaveSystem.UnlockVehicle(active);
        }
        RefreshView();
    }
}
