using UnityEngine;
using UnityEngine.UI;

public class CustomizeWindows : MonoBehaviour
{
    private VehicleBuilder VehicleBuilder;

    [Header("Vehicle Parent")]
    public Transform vehicleParent;

    [Header("Slider")]
    public Slider slider;

    [Header("Price")]
    public int price;

    [Header("Apply Button")]
    public GameObject applyButton;

    public Text textPrice;

    /// <summary>
    /// Compared by exact float equality with the saved tint.
    /// </summary>
    private float currentTint;
    private int changes; // because when enable changed slider value and void SliderValueChange is triggered...

    void OnEnable()
    {
        VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();

        currentTint = SaveSystem.OwnedVehicleGetWindowsTint(Data.selectedVehicle);
        // The slider echoes the saved tint only when SetStartTint moves it.
        changes = slider.value == currentTint ? 1 : 0;

        SetStartTint();
    }

    private void SetStartTint()
    {
        slider.value = currentTint;
    }

    public void SliderValueChange(float value)
    {
        // The slider's echo of the saved tint set in SetStartTint is ignored; preview and price
        // react to the calls after it.
        changes++;
        if (changes > 1)
        {
            currentTint = value;
            VehicleBuilder.RefreshWindows(currentTint);
            SetPrice();
        }
    }

    private void SetPrice()
    {
        if (currentTint != SaveSystem.OwnedVehicleGetWindowsTint(Data.selectedVehicle))
        {
            applyButton.SetActive(true);
            textPrice.text = "" + price;
        }
        else
        {
            applyButton.SetActive(false);
        }
    }

    public void ClickApply()
    {
        // A balance exactly equal to price is enough.
        if (SaveSystem.GetCurrentMoney() >= price)
        {
            SaveSystem.AddMoney(-price, false);

            SaveSystem.OwnedVehicleSetWindowsTint(Data.selectedVehicle, currentTint);
            SetPrice();
        }
        else
        {
            ShowDialog.instance.NotEnoughMoney();
        }
    }
}
