/*
 * Lets the player preview and buy a new body color for the selected vehicle. OnEnable finds the
 * vehicle's VehicleBuilder and loads the saved color string. The color picker's callback
 * SetBodyColor repaints the preview and records the picked color in the same string form. SetPrice
 * shows the apply button with the price only while that string differs from the saved one, and
 * ClickApply charges the price, saves the color and hides the button again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

public class CustomizeBodyColor : MonoBehaviour
{
    private VehicleBuilder VehicleBuilder;

    [Header("Vehicle Parent")]
    public Transform vehicleParent;

    [Header("Color Picker")]
    public ColorPickerControl colorPicker;

    [Header("Price")]
    public int price;

    [Header("Apply Button")]
    public GameObject applyButton;

    public Text textPrice;

    private string currentColor;

    void OnEnable()
    {
        // The previewed vehicle is the child of vehicleParent at the selected index. It is fetched
        // on each enable because the selected vehicle may have changed.
        VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();

        currentColor = SaveSystem.OwnedVehicleGetBodyColor(Data.selectedVehicle);

        SetStartColor();
    }

    public void SetStartColor()
    {
        colorPicker.CurrentColor = Helper.StringToColor(SaveSystem.OwnedVehicleGetBodyColor(Data.selectedVehicle));
        SetPrice();
    }

    public void SetBodyColor(Color color)
    {
        currentColor = Helper.ColorToString(color, false);
        // If OnEnable has not set the builder yet, it is looked up here from the selected vehicle
        // index.
        if (VehicleBuilder == null)
        {
            VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();
        }
        VehicleBuilder.RefreshBodyColor(color);
        SetPrice();
    }

    private void SetPrice()
    {
        if (currentColor != SaveSystem.OwnedVehicleGetBodyColor(Data.selectedVehicle))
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
        if (SaveSystem.GetCurrentMoney() >= price)
        {
            SaveSystem.AddMoney(-price, false);

            SaveSystem.OwnedVehicleSetBodyColor(Data.selectedVehicle, currentColor);

            // With the new color saved, currentColor equals the stored one, so this hides the
            // apply button.
            SetPrice();
        }
        else
        {
            ShowDialog.instance.NotEnoughMoney();
        }
    }
}
