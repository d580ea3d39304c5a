// Stand-in for the race kit that drives the cars on the tracks, which is not rebuilt: it holds
// the fields the game reads and sets. Nothing drives, steers or times a lap.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public GameObject[] Wheel_Z_Rotate;
    public float MaxSpeed;
}

public class CarAI : MonoBehaviour
{
}

public class TimeResult : MonoBehaviour
{
    public LapCounter lapCounter;
}

public class LapCounter : MonoBehaviour
{
    // The places at the race's end; [0] is the player's.
    public int[] carPosition;
}
