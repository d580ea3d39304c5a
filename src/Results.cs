/*
 * Settles a finished race and then hands over to reward selection. Start pays coins for the
 * finishing position, adds one to the race count, raises the level when that count reaches a
 * multiple of GlobalSettings.racesForLevelsUpgrade, and fills the level progress UI. The count
 * must be raised before the level check so that the race just run is counted. ClickContinue, wired
 * to two buttons, switches the canvas to the rewards camera and shows the reward panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Results : MonoBehaviour
{
    [Header("Script References")]
    public TimeResult TimeResult;

    [Header("Level Slider")]
    public Slider levelSlider;

    private int[] positionCoins = new int[5];

    [Header("'X more races' Level Up Text")]
    public Text levelUpMoreText;

    [Header("Continue Button")]
    public Button continueButton;
    public Button continueClickPanel;

    [Header("Select Reward Panel")]
    public GameObject selectReward;

    [Header("Canvas Objects")]
    public Canvas mainUI;
    public GameObject mobileUI;
    public GameObject rewardsObjects;
    public Camera rewardsCamera;

    void Start()
    {
        // Indexed by finishing position, so position 1 earns 400 coins and position 4 earns 50.
        positionCoins[0] = 0;
        positionCoins[1] = 400;
        positionCoins[2] = 200;
        positionCoins[3] = 100;
        positionCoins[4] = 50;

        continueButton.onClick.AddListener(ClickContinue);
        continueClickPanel.onClick.AddListener(ClickContinue);

        AddCoins();
        IncreaseRacesNumber();
        IncreaseLevel();
        ShowUI();

        EventManager.Trigger("RefreshCoins");
    }

    private void AddCoins()
    {
        SaveSystem.AddMoney(positionCoins[TimeResult.lapCounter.carPosition[0]], false);
    }

    private void IncreaseRacesNumber()
    {
        SaveSystem.RacesNumberAdd(false, 0);
    }

    private void IncreaseLevel()
    {
        if(SaveSystem.GetNumberOfRaces() > 0 && (SaveSystem.GetNumberOfRaces() % GlobalSettings.racesForLevelsUpgrade) == 0)
        {
            SaveSystem.IncreaseLevel(0, false);
        }
    }

    private void ShowUI()
    {
        levelSlider.maxValue = GlobalSettings.racesForLevelsUpgrade;
        // With 5 races per level and 7 races run, the slider sits at 2 of 5 and the text reads 3
        // MORE RACES.
        levelSlider.value = (SaveSystem.GetNumberOfRaces() % GlobalSettings.racesForLevelsUpgrade);

        levelUpMoreText.text = (levelSlider.maxValue - (SaveSystem.GetNumberOfRaces() % GlobalSettings.racesForLevelsUpgrade)) + " MORE RACES BEFORE NEXT LEVEL UP";
    }

    public void ClickContinue()
    {
        mobileUI.SetActive(false);
        mainUI.renderMode = RenderMode.ScreenSpaceCamera;
        mainUI.worldCamera = rewardsCamera;
        mainUI.planeDistance = 10;

        selectReward.SetActive(true);
        rewardsObjects.SetActive(true);
        gameObject.SetActive(false);
    }
}
