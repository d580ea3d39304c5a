/*
 * Runs the reward-box screen after a race. ClickReward remembers which box was tapped and asks the
 * ad singleton for a reward video. When the video finishes, the RefreshRewardsFuel or
 * RefreshRewardsMoney event sets giveWhat, and RefreshRewards then reveals the amount on that box
 * and offers a double-reward button. The next-race button appears once at least one box has been
 * opened.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class Rewards : MonoBehaviour
{
    [Header("Next Race Button")]
    public Button nextRaceButton;

    [Header("Rewards Buttons")]
    public Image[] rewardsButtons;

    private Color originalColor;

    [Header("Rewards Texts")]
    public Text[] rewardsText;

    [Header("Double Reward Buttons")]
    public Button[] doubleReward;

    private int clickedReward;
    private string giveWhat = string.Empty; // FUEL or MONEY

    void OnEnable()
    {
        EventManager.StartListening("RefreshRewards", RefreshRewards);
        EventManager.StartListening("RefreshRewardsFuel", RefreshRewardsFuel);
        EventManager.StartListening("RefreshRewardsMoney", RefreshRewardsMoney);
    }

    void OnDisable()
    {
        EventManager.StopListening("RefreshRewards", RefreshRewards);
        EventManager.StopListening("RefreshRewardsFuel", RefreshRewardsFuel);
        EventManager.StopListening("RefreshRewardsMoney", RefreshRewardsMoney);
    }

    void Start()
    {
        originalColor = rewardsButtons[0].color;
        HideTexts();

        nextRaceButton.onClick.AddListener(ClickNextRace);
        nextRaceButton.gameObject.SetActive(false);
    }

    void HideTexts()
    {
        // doubleReward is indexed with the same i, so it needs at least as many entries as
        // rewardsText.
        for (int i = 0; i < rewardsText.Length; i++)
        {
            rewardsText[i].gameObject.SetActive(false);
            doubleReward[i].gameObject.SetActive(false);
        }
    }

    public void ClickNextRace()
    {
        SceneManager.LoadScene("Menu");
    }

    public void ClickReward(int i)
    {
        clickedReward = i;
        RewardedVideoAds.instance.ClickReward();
    }
    
    public void RefreshRewardsFuel()
    {
        giveWhat = "FUEL";
    }

    public void RefreshRewardsMoney()
    {
        giveWhat = "MONEY";
    }

    public void RefreshRewards()
    {
        // Only the alpha is changed, set to fully opaque, keeping the original tint.
        rewardsButtons[clickedReward].color = new Color(originalColor.r, originalColor.g, originalColor.b, 1);
        AnimationController.instance.cubes[clickedReward].SetActive(false);

        // Disable button
        rewardsButtons[clickedReward].GetComponent<Button>().enabled = false;

        // Enable text (how much received)
        rewardsText[clickedReward].gameObject.SetActive(true);
        rewardsText[clickedReward].text = "" + RewardedVideoAds.instance.howMuchToGive + " " + giveWhat;

        // Enable Double Reward button
        doubleReward[clickedReward].gameObject.SetActive(true);
        // The amount and kind are copied into locals so the double-reward click uses this reward's
        // values even after later videos overwrite howMuchToGive or giveWhat.
        int howMuch = RewardedVideoAds.instance.howMuchToGive;
        string what = giveWhat;

        doubleReward[clickedReward].onClick.AddListener(() => ClickDoubleReward(doubleReward[clickedReward], howMuch, what));
        
        if(RewardedVideoAds.instance.rewardsOpened > 0)
        {
            nextRaceButton.gameObject.SetActive(true);
        }

        EventManager.Trigger("RefreshCoins");
    }

    public void ClickDoubleReward(Button clickedButton, int howMuch, string what)
    {
        // Hides the UI object the event system currently holds as selected before the custom video
        // is requested.
        EventSystem.current.currentSelectedGameObject.SetActive(false);

        // The comparison ignores case; anything other than fuel, including an empty giveWhat, is
        // doubled as money.
        if (what.ToLower().Equals("fuel"))
        {
            RewardedVideoAds.instance.ClickWatchVideoAddCustom(howMuch, 0);
        }
        else
        {
            RewardedVideoAds.instance.ClickWatchVideoAddCustom(0, howMuch);
        }
    }
}
