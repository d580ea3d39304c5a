using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    private VehicleBuilder VehicleBuilder;

    #region Vehicle Parent
    [Header("Vehicle Parent")]
    public Transform vehicleParent;
    #endregion

    #region Slider
    [Header("Slider")]
    public Slider slider;
    #endregion

    #region Price
    [Header("Price")]
    public int price;
    #endregion

    #region UpgradeButton
    [Header("Upgrade Button")]
    public GameObject upgradeButton;
    public Text textPrice;
    #endregion

    #region Upgrade Pomak
    [Header("Upgrade Pomak")]
    public float upgradePomak;
    float currentPower;
    int changes = 0;
    #endregion
    
    //-------------------PROCEDURES----------------------
    private void OnEnable()
    {
        //current vehicle is child of vehicleParent, find it and set upgrade to it
        VehicleBuilder = vehicleParent.GetChild(0).GetComponent<VehicleBuilder>();

        currentPower = SaveSystem.GetPower(Data.selectedVehicle);

        SetStartPower();
    }

    //SET START SLIDER AS CURRENT VEHICLE POWER
    void SetStartPower()
    {
        slider.wholeNumbers = true;
        slider.minValue = 0;         //minValue in undo state
        slider.maxValue = 125;       //maxValue in max upgraded state
        // Maps power onto 0..125 at 0.02 per step with 6 as full power, e.g. power 5 gives 125 -
        // 1/0.02 = 75, power 6 gives 125.
        float power = slider.maxValue - (6f - currentPower) / 0.02f;        //changes range from 0 - 125; it sets the current power in slider

        // Rounded because wholeNumbers is on and float division can land just off an integer.
        slider.value = Mathf.Round(power);

        SetPrice();
    }

    //SET PRICE AS CURRENT VEHICLE PRICE TO NEXT VEHICLE PRICE
    void SetPrice()
    {
        // At or above max the price is replaced by a label, and ClickUpgrade does nothing.
        if (slider.value < slider.maxValue)
            textPrice.text = string.Empty + price;  //prices are same for all machines
        else
            textPrice.text = "MAX UPGRADED";
    }

    //REFRASHES SLIDER DUE TO VEHICLE CHANGES
    void RefreshSlider()
    {
        currentPower = SaveSystem.GetPower(Data.selectedVehicle);

        SetStartPower();
    }


    //-------------------BUTTON PROCEDURES-------------------
    public void ClickUpgrade()
    {
        if (slider.value < slider.maxValue)
        {
            // Money is checked before deducting, so the balance is never taken below price by this
            // path.
            if (SaveSystem.GetCurrentMoney() >= price)
            {
                SaveSystem.AddMoney(-price, false);

                // Power is re-read from the save rather than using currentPower, then the slider
                // is rebuilt from the stored value.
                SaveSystem.SetPower(Data.selectedVehicle, SaveSystem.GetPower(Data.selectedVehicle) + upgradePomak);

                RefreshSlider();
            }
            else
                ShowDialog.instance.NotEnoughMoney();
        }
    }
}
