/*
 * Holds per-vehicle data indexed like the garage vehicles. On Start it seeds each vehicle's
 * required video count from videoAds wherever the saved count reads -2.
 */
using UnityEngine;

public class VehiclesHolder : MonoBehaviour
{
    [Header("Vehicles")]
    public GameObject[] vehicles;

    [Header("Prices")]
    public int[] prices;

    [Header("Video Ads Before Unlock")]
    public int[] videoAds;

    void Start()
    {
        AddDefaultVideoViews();
    }

    void AddDefaultVideoViews()
    {
        for (int i = 0; i < videoAds.Length; i++)
        {
            if((SaveSystem.GetUnlockVehicleVideo(i) == -2))
            {
                SaveSystem.SetUnlockVehicleVideo(i, videoAds[i]);
            }
        }
    }
}
