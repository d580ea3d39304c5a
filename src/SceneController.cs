/*
 * Awake leaves only startScene active among the scene objects, and SwitchScene moves to another
 * one behind a loading canvas. SwitchScene records the target and starts a fade-in. Update then
 * advances a timer each frame: when the fade-in ends it swaps the scenes and starts a fade-out,
 * after which LoadingDone hides the canvas. The loading flag makes SwitchScene and ClickBack
 * ignore calls until that sequence finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneController : MonoBehaviour {

    #region All Scenes
    [SerializeField]
    private GameObject[] scenes;

    public int startScene;
    [HideInInspector] public int activeScene;  //current scene
    [HideInInspector] public int nextScene;
    #endregion

    private int i;

    #region Loading
    [Header("Loading Canvas")] [SerializeField] private GameObject loadingCanvas;
    [SerializeField] private Image loadingImage;
    private Color originalColor, transparentColor;
    private bool canFadeIn, canFadeOut;
    private float timePassed;
    #endregion

    #region Novo
    [HideInInspector] public bool loading;
    [HideInInspector] public int backButtonScene;
    #endregion

    #region Enables
    private bool enableFadeEffects = true;
    #endregion
    #region Durations
    [SerializeField] private float fadeDuration = 0.3f;
    #endregion

    void Awake()
    {
        loadingCanvas.SetActive(false);

        //if we have more than one scene inside Scenes object, it deactivate all and set active to only start scene
        for (i = 0; i < scenes.Length; i++)
        {
            if (i == startScene)
            {
                activeScene = startScene;
                scenes[i].SetActive(true);
            }
            else
            {
                scenes[i].SetActive(false);
            }
        }
    }

    void Start()
    {
        originalColor = loadingImage.color;
        // Same RGB with alpha 0, so the fades change only the image's opacity.
        transparentColor = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
    }

    void Update()
    {
        if (canFadeIn)
        {
            // The timer grows by a fixed 0.01 per frame, not by elapsed time, so with fadeDuration
            // 0.3 each phase lasts about 30 frames whatever the frame rate.
            timePassed += 0.01f;
            if (timePassed <= fadeDuration)
            {
                if (enableFadeEffects)
                {
                    loadingImage.color = Color.Lerp(transparentColor, originalColor, timePassed / fadeDuration);
                }
            }
            else
            {
                canFadeIn = false;
                timePassed = 0;

                // The swap happens only once the fade-in has passed fadeDuration, when the canvas
                // image is at its full colour.
                scenes[activeScene].SetActive(false);
                scenes[nextScene].SetActive(true);
                 
                // The fade-out block below runs in this same Update, so its first step follows
                // immediately.
                canFadeOut = true;
            }
        }

        if (canFadeOut)
        {
            timePassed += 0.01f;
            if (timePassed <= fadeDuration)
            {
                if (enableFadeEffects)
                {
                    loadingImage.color = Color.Lerp(originalColor, transparentColor, timePassed / fadeDuration);
                }
            }
            else
            {
                LoadingDone();
                canFadeOut = false;
                timePassed = 0;
            }
        }
    }

    private void LoadingDone()
    {
        loadingCanvas.SetActive(false);
        // activeScene still names the old scene until the fade-out completes.
        activeScene = nextScene;
        loading = false;
    }

    public void SwitchScene(int scene)
    {
        if (!loading)
        {
            loading = true;
            loadingCanvas.SetActive(true);
            nextScene = scene;

            if (enableFadeEffects)
            {
                loadingImage.color = transparentColor;
            }
            canFadeIn = true;
        }
    }


    public void ClickBack()
    {
        if (!loading)
        {
            SwitchScene(backButtonScene);
            // Reset to 0, so a later back click goes to scene 0 unless backButtonScene is set
            // again.
            backButtonScene = 0;
        }
    }
}
