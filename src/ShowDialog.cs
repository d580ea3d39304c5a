/*
 * Opens the money or fuel dialog through Dialogs.instance, so both objects must have woken first.
 */
using UnityEngine;

public class ShowDialog : MonoBehaviour
{
    public static ShowDialog instance;

    void Awake()
    {
        instance = this;
    }

    public void NotEnoughMoney()
    {
        Dialogs.instance.ShowDialogs(0, false, 0, false);
    }

    public void NotEnoughFuel()
    {
        Dialogs.instance.ShowDialogs(2, false, 0, false);
    }
}
