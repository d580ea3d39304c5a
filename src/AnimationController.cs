/*
 * Holds the reward cubes and exposes itself through instance once Awake has run.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public static AnimationController instance;

    [Header("Reward Cubes")]
    public GameObject[] cubes;

    void Awake()
    {
        instance = this;
    }
}
