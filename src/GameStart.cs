/*
 * Prepares a run from the saved level. It derives speedIncrease and a difficulty value that is
 * stored in PlayerPrefs, resets the rewarded-video counter, and handles restarting, which costs
 * one fuel, or returning to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
    [HideInInspector]
    public float speedIncrease;

    private float baseSpeed = 3.5f;
    private float difficultyIncrease = 0.02f;
    private int difficultyLevel;

    private void Awake()
    {
        // Level 10 gives 10 × 0.02 + 3.5 = 3.7.
        speedIncrease = (SaveSystem.GetCurrentLevel() * difficultyIncrease) + baseSpeed;

        // Level 1 maps to difficulty 1 and level 2 and above to 2; level 0 leaves the field's
        // default of 0.
        if (SaveSystem.GetCurrentLevel() > 0 && SaveSystem.GetCurrentLevel() < 2)
        {
            difficultyLevel = 1;
        }
        else if (SaveSystem.GetCurrentLevel() >= 2)
        {
            difficultyLevel = 2;
        }
        SetDifficultyLevel();
    }

	void Start () {
        RefreshRewardedVideoAdsData();
	}

    void SetDifficultyLevel()
    {
        PlayerPrefs.SetInt("DifficultyChoise", difficultyLevel);
    }

    void RefreshRewardedVideoAdsData()
    {
        RewardedVideoAds.instance.rewardsOpened = 0;
    }

    public void ClickRestart()
    {
        if (SaveSystem.GetCurrentFuel() > 0)
        {
            SaveSystem.AddFuel(-1, false);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }

    public void ClickExitToMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
