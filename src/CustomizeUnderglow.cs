/*
 * Lets the player preview and buy an underglow color for the selected vehicle and switch its
 * underglow on or off. The saved color is a customization string under the key Underglow. SetColor
 * previews each picked color, and SetPrice shows the apply button with the price only while the
 * picked string differs from the saved one. ClickApply charges and saves the color, while
 * ClickShowHideButton flips the saved visibility without any charge and refreshes the vehicle and
 * the button label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

public class CustomizeUnderglow : MonoBehaviour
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

    [Header("Show/Hide Underglow Button")]
    public GameObject showHideButton;

    private string currentColor;

    void OnEnable()
    {
        VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();

        currentColor = SaveSystem.OwnedVehicleGetCustomizationString(Data.selectedVehicle, "Underglow");
        
        SetStartColor();
    }

    public void SetStartColor()
    {
        colorPicker.CurrentColor = Helper.StringToColor(SaveSystem.OwnedVehicleGetCustomizationString(Data.selectedVehicle, "Underglow"));
        SetPrice();
    }

    public void SetColor(Color color)
    {
        currentColor = Helper.ColorToString(color, false);
        // If OnEnable has not set the builder yet, it is looked up here from the selected vehicle
        // index.
        if (VehicleBuilder == null)
        {
            VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();
        }
        VehicleBuilder.RefreshUnderglow(color);
        SetPrice();
    }

    private void SetPrice()
    {
        if (currentColor != SaveSystem.OwnedVehicleGetCustomizationString(Data.selectedVehicle, "Underglow"))
        {
            applyButton.SetActive(true);
            textPrice.text = "" + price;
        }
        else
        {
            applyButton.SetActive(false);
        }
    }

    void RefreshShowHideButton()
    {
        // The label names the action the next click performs: HIDE while visible, SHOW while
        // hidden.
        if (SaveSystem.IsUnderglowVisible(Data.selectedVehicle))
        {
            showHideButton.GetComponentInChildren<Text>().text = "HIDE UNDERGLOW";
        }
        else
        {
            showHideButton.GetComponentInChildren<Text>().text = "SHOW UNDERGLOW";
        }
    }

    public void ClickApply()
    {
        if (SaveSystem.GetCurrentMoney() >= price)
        {
            SaveSystem.AddMoney(-price, false);

            SaveSystem.OwnedVehicleSetCustomizationString(Data.selectedVehicle, "Underglow", currentColor);

            SetPrice();
        }
        else
        {
            ShowDialog.instance.NotEnoughMoney();
        }
    }

    public void ClickShowHideButton()
    {
        if (SaveSystem.IsUnderglowVisible(Data.selectedVehicle))
        {
            SaveSystem.SetUnderglowVisible(Data.selectedVehicle, false);
        }
        else
        {
            SaveSystem.SetUnderglowVisible(Data.selectedVehicle, true);
        }

        // The builder is refreshed only after the new visibility is saved, and then the label is
        // updated to match.
        VehicleBuilder.RefreshUnderglow();

        RefreshShowHideButton();
    }
}
