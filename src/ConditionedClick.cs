/*
 * Handles the game's scene-switch and PLAY buttons, letting each proceed only when the selected
 * vehicle is unlocked, and otherwise showing a dialog. PLAY also requires fuel above zero and
 * spends one fuel. It then sets playClicked, and Update blinks the fuel icon frame by frame before
 * loading a random track scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConditionedClick : MonoBehaviour
{
    #region Script References
    [Header("Script References")]
    public SceneController SceneController;
    #endregion

    #region Fuel Icon Blink
    [Header("Loading Game Canvas")]
    public GameObject loadingGameCanvas;

    [Header("Fuel Icon")]
    public Image fuelIcon;
    public Color animatedColor;

    private Color originalColor;
    private int numberOfBlinks = 5;
    private int blinkDuration = 4;
    private int currentBlinks = 0;
    private int currentDuration = 0;
    private bool playClicked;

    // Start is called before the first frame update
    void Start()
    {
        // Cache the starting color so the icon can be restored between blinks and after the
        // animation ends.
        originalColor = fuelIcon.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (playClicked)
        {
            if (currentBlinks < numberOfBlinks)
            {
                // currentDuration counts 0 to 5 and then resets, so each blink count lasts six
                // frames, and five counts take about 30 frames.
                if (currentDuration <= blinkDuration)
                {
                    currentDuration++;
                }
                else
                {
                    currentDuration = 0;
                    currentBlinks++;
                }

                // Blink count 0 is even, so the icon switches to animatedColor on the first frame.
                if (currentBlinks % 2 == 0)
                {
                    fuelIcon.color = animatedColor;
                }
                else
                {
                    fuelIcon.color = originalColor;
                }
            }
            else
            {
                // Clearing the flag first means the scene load runs on one frame only.
                playClicked = false;
                fuelIcon.color = originalColor;
                LoadPlayScene();
            }
        }
    }
    #endregion

    #region Main Task

    // OnClick event for buttons in the game
    public void ClickUnlockedCar(int scene)
    {
        if (SaveSystem.IsVehicleUnlocked(Data.selectedVehicle))
        {
            SceneController.SwitchScene(scene);
        }
        else
        {
            Dialogs.instance.ShowDialogs(1, false, 0, false);
        }
    }

    // OnClick event for PLAY button in the game
    public void ClickUnlockedCarPlay()
    {
        if (SaveSystem.GetCurrentFuel() > 0)
        {
            if (SaveSystem.IsVehicleUnlocked(Data.selectedVehicle))
            {
                // Store the chosen vehicle before spending fuel, so it is saved for the next
                // selection.
                PlayerPrefs.SetInt("Player_0_CarLastSelection", Data.selectedVehicle);
                SaveSystem.AddFuel(-1, false);

                playClicked = true;
                loadingGameCanvas.SetActive(true);                
            }
            else
            {
                Dialogs.instance.ShowDialogs(1, false, 0, false);
            }
        }
        else
        {
            ShowDialog.instance.NotEnoughFuel();
        }
    }


    private void LoadPlayScene()
    {
        // The integer overload's upper bound is exclusive, so this picks 1, 2 or 3, which loads
        // "Track1" to "Track3".
        int randomID = Random.Range(1, 4);

        SceneManager.LoadScene("Track" + randomID);
    }

    #endregion
}
