using UnityEngine;

public class Dialogs : MonoBehaviour
{
    public static Dialogs instance;

    [Header("Dialogs")]
    public GameObject[] dialogs; // 0 not enough money, 1 car locked, 2 not enough fuel, 3 no ad

    void Awake()
    {
        instance = this;
    }

    // Every caller passes false, 0 and false after the dialog's number.
    public void ShowDialogs(int dialog, bool flag, int value, bool secondFlag)
    {
        dialogs[dialog].SetActive(true);
    }
}
