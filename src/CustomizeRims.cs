/*
 * Lets the player browse the selected vehicle's rim sets, buy a set, and buy a color for a set
 * already owned. active is the index of the previewed set. OnEnable starts it at the saved set,
 * and each move through ClickPrevious or ClickNext runs RefreshRims, which previews the set in its
 * saved color and recomputes the price. SetColor previews picked colors for owned sets only, and
 * ClickApply charges totalPrice, stores the color and makes the set the vehicle's customization.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

public class CustomizeRims : MonoBehaviour
{
    private VehicleBuilder VehicleBuilder;

    [Header("Vehicle Parent")]
    public Transform vehicleParent;

    [Header("Color Picker")]
    public GameObject colorBox;
    public ColorPickerControl colorPicker;

    [Header("Prices")]
    public int priceColor;
    public int priceRims;

    [Header("Apply Button")]
    public GameObject applyButton;

    public Text textPrice;

    [Header("Rims Title Text")]
    public Text titleText;

    /// <summary>
    /// Index into the builder's rim lists; it wraps at both ends using rimsFL.Count.
    /// </summary>
    private int active;

    private string currentColor;
    private int currentRims;

    private int colorPrice;
    private int totalPrice;

    void OnEnable()
    {
        active = 0;
        totalPrice = 0;
        colorPrice = 0;

        VehicleBuilder = vehicleParent.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>();
        
        currentRims = SaveSystem.OwnedVehicleGetCustomization(Data.selectedVehicle, "Rims");
        currentColor = SaveSystem.OwnedVehicleGetModPartColor(Data.selectedVehicle, "Rims", currentRims);

        active = currentRims;
        
        SetStartColor();
        RefreshRims();
    }

    public void SetStartColor()
    {
        colorPicker.CurrentColor = Helper.StringToColor(currentColor);
    }

    void RefreshRims()
    {
        // Rims 0 is written as the customization whenever IsOwned reports it unowned, before any
        // pricing runs.
        if(active == 0 && !SaveSystem.IsOwned(Data.selectedVehicle, "Rims", active))// if first rims
        {
            SaveSystem.OwnedVehicleSetCustomization(Data.selectedVehicle, "Rims", active);
        }

        totalPrice = 0;
        VehicleBuilder.RefreshRims(active);
        titleText.text = "RIMS " + (active + 1);
        RefreshDefaultColor();
        CalculateColorPrice();
        RefreshApplyButton();
    }

    void RefreshDefaultColor()
    {
        // Previews the set in its saved color and resets currentColor to match, so a color picked
        // for the previous set is dropped and colorPrice comes out 0.
        VehicleBuilder.RefreshRimsColor(active, SaveSystem.OwnedVehicleGetModPartColor(Data.selectedVehicle, "Rims", active));
        currentColor = SaveSystem.OwnedVehicleGetModPartColor(Data.selectedVehicle, "Rims", active);
    }

    private void CalculateColorPrice()
    {
        colorPrice = 0;
        if (SaveSystem.IsOwned(Data.selectedVehicle, "Rims", active))
        {
            colorBox.SetActive(true);
            if (currentColor != SaveSystem.OwnedVehicleGetModPartColor(Data.selectedVehicle, "Rims", active))
            {
                colorPrice = priceColor;
            }
            else
            {
                colorPrice = 0;
            }
        }
        else
        {
            colorBox.SetActive(false);
        }
    }

    void RefreshApplyButton()
    {
        totalPrice = 0;
        if (!SaveSystem.IsOwned(Data.selectedVehicle, "Rims", active))
        {
            totalPrice = priceRims;
        }
        // For example, an unowned set costs priceRims, an owned set with a new color costs
        // priceColor, and an owned set left as saved totals 0.
        totalPrice += colorPrice;

        if (totalPrice > 0)
        {
            applyButton.SetActive(true);
            textPrice.text = "" + totalPrice;
        }
        else
        {
            // The button stays active at a total of 0, so applying just equips the set without a
            // charge.
            textPrice.text = "OWNED";
            applyButton.SetActive(true);
        }
    }

    public void SetColor(Color color)
    {
        if (SaveSystem.IsOwned(Data.selectedVehicle, "Rims", active))
        {
            currentColor = Helper.ColorToString(color, false);
            VehicleBuilder.RefreshRimsColor(active, currentColor);

            CalculateColorPrice();
            RefreshApplyButton();
        }
    }

    public void ClickPrevious()
    {
        active--;
        if (active < 0)
        {
            active = VehicleBuilder.rimsFL.Count - 1;
        }
        RefreshRims();
    }

    public void ClickNext()
    {
        active++;
        if (active >= VehicleBuilder.rimsFL.Count)
        {
            active = 0;
        }
        RefreshRims();
    }

    public void ClickApply()
    {
        if (SaveSystem.GetCurrentMoney() >= totalPrice)
        {
            SaveSystem.AddMoney(-totalPrice, false);

            // Ownership is read before OwnedVehicleSetCustomization runs, so a color is stored
            // only for a set that IsOwned reported as owned before this purchase.
            if (SaveSystem.IsOwned(Data.selectedVehicle, "Rims", active))
            {
                SaveSystem.OwnedVehicleSetModPartColor(Data.selectedVehicle, "Rims", active, currentColor);
            }
            SaveSystem.OwnedVehicleSetCustomization(Data.selectedVehicle, "Rims", active);

            totalPrice = 0;
            CalculateColorPrice();
            RefreshApplyButton();
        }
        else
        {
            ShowDialog.instance.NotEnoughMoney();
        }
    }
}
