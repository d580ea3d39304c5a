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
    private int changes; // because when enable changed slider value and void SliderValueCangeg is triggered...

    void OnEnable()
    {
        VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();

        currentTint = SaveSystem.OwnedVehicleGetWindowsTint(Data.selectedVehicle);
        changes = 0;

        SetStartTint();
    }

    private void SetStartTint()
    {
        slider.value = currentTint;
    }

    public void SliderValueChange(float value)
    {
        // The first call after enable is the slider echoing the saved tint set in SetStartTint, so
        // it is ignored. Preview and price react from the second call on.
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
