/*
 * Keeps the player's progress and every vehicle's unlock state, power and look in PlayerPrefs,
 * with one key per value built by joining strings. Each getter passes a default to PlayerPrefs, so
 * a key never written reads as the new-game value. Each adder reads the current value and writes
 * back the sum, and each setter overwrites its key. Vehicle keys share one prefix per vehicle, and
 * customization keys add the part name and, for owned flags and part colours, the index.
 */
using UnityEngine;

/// <summary>
/// The player's save, kept in PlayerPrefs under keys that start with "Player_0_".
/// A new save has money 0, level 0, no races, some fuel and only vehicle 0 unlocked.
/// </summary>
public static class SaveSystem
{
    /// <summary>
    /// Vehicle keys add "Vehicle_&lt;n&gt;_" after this prefix, so vehicle 2's power is stored
    /// under "Player_0_Vehicle_2_Power".
    /// </summary>
    private const string player = "Player_0_";
    private const int startFuel = 5;
    private const float basePower = 3.5f;
    /// <summary>
    /// White, in the "RRGGBB" form Helper writes and reads, returned for any colour or string not
    /// yet saved.
    /// </summary>
    private const string defaultColor = "FFFFFF";

    #region Money, Fuel, Level
    public static int GetCurrentMoney()
    {
        return PlayerPrefs.GetInt(player + "Money", 0);
    }

    // Every caller passes false for the flag.
    public static void AddMoney(int amount, bool flag)
    {
        // A negative amount spends money, and nothing keeps the stored total at or above zero.
        PlayerPrefs.SetInt(player + "Money", GetCurrentMoney() + amount);
    }

    public static int GetCurrentFuel()
    {
        return PlayerPrefs.GetInt(player + "Fuel", startFuel);
    }

    // Every caller passes false for the flag.
    public static void AddFuel(int amount, bool flag)
    {
        PlayerPrefs.SetInt(player + "Fuel", GetCurrentFuel() + amount);
    }

    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt(player + "Level", 0);
    }

    // Raises the level by one; every caller passes 0 and false.
    public static void IncreaseLevel(int value, bool flag)
    {
        PlayerPrefs.SetInt(player + "Level", GetCurrentLevel() + 1);
    }

    public static int GetNumberOfRaces()
    {
        return PlayerPrefs.GetInt(player + "Races", 0);
    }

    // Counts one more race; every caller passes false and 0.
    public static void RacesNumberAdd(bool flag, int value)
    {
        PlayerPrefs.SetInt(player + "Races", GetNumberOfRaces() + 1);
    }
    #endregion

    #region Vehicles
    private static string Vehicle(int vehicle)
    {
        return player + "Vehicle_" + vehicle + "_";
    }

    public static bool IsVehicleUnlocked(int vehicle)
    {
        // The default makes vehicle 0 unlocked from the start; a stored value overrides it for any
        // vehicle.
        return PlayerPrefs.GetInt(Vehicle(vehicle) + "Unlocked", vehicle == 0 ? 1 : 0) == 1;
    }

    public static void UnlockVehicle(int vehicle)
    {
        PlayerPrefs.SetInt(Vehicle(vehicle) + "Unlocked", 1);
    }

    // -2 until VehiclesHolder seeds the count.
    public static int GetUnlockVehicleVideo(int vehicle)
    {
        return PlayerPrefs.GetInt(Vehicle(vehicle) + "UnlockVideos", -2);
    }

    // -1 counts one watched ad off the stored count; any other value is stored as the count.
    public static void SetUnlockVehicleVideo(int vehicle, int videos)
    {
        if (videos == -1)
        {
            // A stored count of 3 becomes 2; on a vehicle whose count was never seeded, -2 becomes
            // -3.
            videos = GetUnlockVehicleVideo(vehicle) - 1;
        }
        PlayerPrefs.SetInt(Vehicle(vehicle) + "UnlockVideos", videos);
    }

    public static float GetPower(int vehicle)
    {
        // A vehicle with no saved power reads as 3.5 until SetPower stores one.
        return PlayerPrefs.GetFloat(Vehicle(vehicle) + "Power", basePower);
    }

    public static void SetPower(int vehicle, float power)
    {
        PlayerPrefs.SetFloat(Vehicle(vehicle) + "Power", power);
    }
    #endregion

    #region Customization
    public static string OwnedVehicleGetBodyColor(int vehicle)
    {
        return PlayerPrefs.GetString(Vehicle(vehicle) + "BodyColor", defaultColor);
    }

    public static void OwnedVehicleSetBodyColor(int vehicle, string color)
    {
        PlayerPrefs.SetString(Vehicle(vehicle) + "BodyColor", color);
    }

    // The equipped index of a part.
    public static int OwnedVehicleGetCustomization(int vehicle, string part)
    {
        return PlayerPrefs.GetInt(Vehicle(vehicle) + part, 0);
    }

    // Equipping an index also makes it owned.
    public static void OwnedVehicleSetCustomization(int vehicle, string part, int index)
    {
        PlayerPrefs.SetInt(Vehicle(vehicle) + part, index);
        // The owned flag adds "_<index>_Owned" to the equipped key, as in
        // "Player_0_Vehicle_2_Rim_3_Owned", so ownership stays set after another index is
        // equipped.
        PlayerPrefs.SetInt(Vehicle(vehicle) + part + "_" + index + "_Owned", 1);
    }

    public static bool IsOwned(int vehicle, string part, int index)
    {
        return PlayerPrefs.GetInt(Vehicle(vehicle) + part + "_" + index + "_Owned", 0) == 1;
    }

    public static string OwnedVehicleGetModPartColor(int vehicle, string part, int index)
    {
        return PlayerPrefs.GetString(Vehicle(vehicle) + part + "_" + index + "_Color", defaultColor);
    }

    public static void OwnedVehicleSetModPartColor(int vehicle, string part, int index, string color)
    {
        PlayerPrefs.SetString(Vehicle(vehicle) + part + "_" + index + "_Color", color);
    }

    public static string OwnedVehicleGetCustomizationString(int vehicle, string part)
    {
        // The "_String" suffix keeps this key apart from the part's equipped-index key, which has
        // no suffix.
        return PlayerPrefs.GetString(Vehicle(vehicle) + part + "_String", defaultColor);
    }

    public static void OwnedVehicleSetCustomizationString(int vehicle, string part, string value)
    {
        PlayerPrefs.SetString(Vehicle(vehicle) + part + "_String", value);
    }

    public static bool IsUnderglowVisible(int vehicle)
    {
        return PlayerPrefs.GetInt(Vehicle(vehicle) + "UnderglowVisible", 0) == 1;
    }

    public static void SetUnderglowVisible(int vehicle, bool visible)
    {
        // Stored as 1 or 0, and only 1 reads back as visible.
        PlayerPrefs.SetInt(Vehicle(vehicle) + "UnderglowVisible", visible ? 1 : 0);
    }

    public static float OwnedVehicleGetWindowsTint(int vehicle)
    {
        return PlayerPrefs.GetFloat(Vehicle(vehicle) + "WindowsTint", 0f);
    }

    public static void OwnedVehicleSetWindowsTint(int vehicle, float tint)
    {
        PlayerPrefs.SetFloat(Vehicle(vehicle) + "WindowsTint", tint);
    }
    #endregion
}
