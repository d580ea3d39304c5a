using UnityEngine;

public class Data : MonoBehaviour
{
    /// <summary>
    /// The value is static, so it persists across scene loads. -1 means no car is chosen.
    /// </summary>
    public static int selectedVehicle = -1; // Selected Vehicle in Garage, defalut -1
}
