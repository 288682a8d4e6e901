/*
 * Runs a level-select main menu. Start logs a login analytics event once Firebase reports its
 * dependencies available, makes sure the stored "Floor" progress value is at least 1, and uses
 * that value to set which level buttons are clickable and how they are tinted. Button handlers
 * write the chosen level into the static levelSelect, and Update redraws the button scales from it
 * every frame, so the highlight follows the selection. Starting the game plays a sound and loads
 * build scene 1 after a short delay. Escape opens a quit panel whose handlers either exit the app
 * or hide the panel again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Auth;
using Firebase.Analytics;
using Firebase;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour
{
    public AudioClip startBtnSound;
    public AudioClip selectLevelSound;
    AudioSource source;
    public Animator startBtnAnim;
    public GameObject chooseMenu;
    /// <summary>
    /// Holds the chosen level as 1, 10, 20, 30 or 40, the same values the Floor switch uses.
    /// Because it is static, it belongs to the class rather than this object, so scripts elsewhere
    /// can read it without a reference. Start resets it to 1 each time the menu loads.
    /// </summary>
    static public int levelSelect;
    public Button level1Btn, level10Btn, level20Btn, level30Btn, level40Btn;
    public GameObject imageButton1, imageButton10, imageButton20, imageButton30, imageButton40;
    /// <summary>
    /// Only the four higher levels have tint images, because level 1 is unlocked in every case of
    /// the Floor switch.
    /// </summary>
    public Image image10, image20, image30, image40;
    public GameObject quitPanel;

    void Start()
    {
        Firebase.Auth.FirebaseAuth auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
        // CheckAndFixDependenciesAsync returns a task whose ContinueWith continuation may run off
        // Unity's main thread. Here the continuation only logs: the login event when dependencies
        // are available, or an error naming the status otherwise.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
            }
            else
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
        // The AudioSource must sit on this same object, and every menu sound plays through it.
        source = GetComponent<AudioSource>();
        startBtnAnim.enabled = true;
        PlayerPrefs.GetInt("Floor");
        // GetInt returns 0 for a missing key, so on first launch Floor is stored as 1 and only
        // level 1 unlocks. A nonzero value that is already stored is kept.
        if (PlayerPrefs.GetInt("Floor") == 0)
        {
            PlayerPrefs.SetInt("Floor", 1);
        }
        levelSelect = 1;
        chooseMenu.SetActive(false);
        // Unlocks buttons cumulatively up to the stored Floor: for example, Floor 20 makes levels
        // 1, 10 and 20 interactable and dims 30 and 40. Only the exact values 1, 10, 20, 30 and 40
        // match. Any other value, such as 15, hits no case and leaves the buttons and images as
        // set in the scene.
        switch (PlayerPrefs.GetInt("Floor"))
        {
            case 1:
                {
                    level1Btn.interactable = true;
                    level10Btn.interactable = false;
                    level20Btn.interactable = false;
                    level30Btn.interactable = false;
                    level40Btn.interactable = false;
                    // The locked tint is mid grey at alpha 100 of 255, so the image shows faded.
                    // Unlocked images get opaque white, which shows the sprite in its own colours.
                    image10.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image20.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image30.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image40.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    break;
                }
            case 10:
                {
                    level1Btn.interactable = true;
                    level10Btn.interactable = true;
                    level20Btn.interactable = false;
                    level30Btn.interactable = false;
                    level40Btn.interactable = false;
                    image10.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image20.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image30.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image40.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    break;
                }
            case 20:
                {
                    level1Btn.interactable = true;
                    level10Btn.interactable = true;
                    level20Btn.interactable = true;
                    level30Btn.interactable = false;
                    level40Btn.interactable = false;
                    image10.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image20.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image30.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    image40.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    break;
                }
            case 30:
                {
                    level1Btn.interactable = true;
                    level10Btn.interactable = true;
                    level20Btn.interactable = true;
                    level30Btn.interactable = true;
                    level40Btn.interactable = false;
                    image10.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image20.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image30.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image40.GetComponent<Image>().color = new Color32(135, 135, 135, 100);
                    break;
                }
            case 40:
                {
                    level1Btn.interactable = true;
                    level10Btn.interactable = true;
                    level20Btn.interactable = true;
                    level30Btn.interactable = true;
                    level40Btn.interactable = true;
                    image10.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image20.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image30.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image40.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    break;
                }
        }
        quitPanel.SetActive(false);
    }
    private void Update()
    {
        // GetKey is true on every frame the key is held, so OnCheckQuit runs repeatedly while
        // Escape is down. Each call only re-activates the panel that is already shown.
        if (Input.GetKey(KeyCode.Escape))
        {
            OnCheckQuit();
        }
        // Rewrites all ten scales each frame from levelSelect: the selected button goes to 1.2 and
        // its image to 1.7, and the rest go to 1 and 1.5. Selecting 30, for instance, enlarges
        // only level30Btn and imageButton30. A levelSelect outside the five values matches no case
        // and leaves the previous scales in place.
        switch (levelSelect)
        {
            case 1:
                {
                    level1Btn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    level10Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level20Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level30Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level40Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    imageButton1.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1.7f, 1.7f);
                    imageButton10.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton20.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton30.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton40.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
                }
            case 10:
                {
                    level1Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level10Btn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    level20Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level30Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level40Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    imageButton1.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton10.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1.7f, 1.7f);
                    imageButton20.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton30.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton40.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
                }
            case 20:
                {
                    level1Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level10Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level20Btn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    level30Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level40Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    imageButton1.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton10.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton20.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1.7f, 1.7f);
                    imageButton30.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton40.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
                }
            case 30:
                {
                    level1Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level10Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level20Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level30Btn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    level40Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    imageButton1.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton10.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton20.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton30.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1.7f, 1.7f);
                    imageButton40.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    break;
                }
            case 40:
                {
                    level1Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level10Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level20Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level30Btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    level40Btn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    imageButton1.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton10.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton20.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton30.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    imageButton40.GetComponent<RectTransform>().localScale = new Vector3(1.7f, 1.7f, 1.7f);
                    break;
                }
        }
    }
    /// <summary>
    /// Stops the start button's animator before showing the level chooser, so the button no longer
    /// animates behind it.
    /// </summary>
    public void StartChooseMenu()
    {
        startBtnAnim.enabled = false;
        source.PlayOneShot(startBtnSound,1);
        chooseMenu.SetActive(true);
    }
    /// <summary>
    /// Plays the click sound and hands the scene change to delayUploadSceneGame, so the sound has
    /// time to be heard before the menu scene is replaced.
    /// </summary>
    public void OnStartGame()
    {
        source.PlayOneShot(startBtnSound, 1);
        StartCoroutine(delayUploadSceneGame());
    }
    public void OnCheckQuit() {
        quitPanel.SetActive(true);
    }
    /// <summary>
    /// Application.Quit closes a built player; in the Unity editor it has no effect.
    /// </summary>
    public void OnConfirmQuit() {
        Application.Quit(); }
    public void LeaveQuit()
    {
        quitPanel.SetActive(false);
    }
    /// <summary>
    /// Each level handler plays the selection sound and stores its level in levelSelect. None of
    /// them checks whether that level is unlocked, so locking rests on the interactable flags set
    /// in Start.
    /// </summary>
    public void onLevel1()
    {
        source.PlayOneShot(selectLevelSound, 1);
        levelSelect = 1;
    }
    public void onLevel10()
    {
        source.PlayOneShot(selectLevelSound, 1);
        levelSelect = 10;
    }
    public void Onlevel20()
    {
        source.PlayOneShot(selectLevelSound, 1);
        levelSelect = 20;
    }
    public void onLevel30()
    {
        source.PlayOneShot(selectLevelSound, 1);
        levelSelect = 30;
    }
    public void onLevel40()
    {
        source.PlayOneShot(selectLevelSound, 1);
        levelSelect = 40;
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the load never happens.
    /// Otherwise LoadScene(1) loads build index 1 in single mode, which unloads this menu.
    /// </summary>
    IEnumerator delayUploadSceneGame()
    {
        yield return new WaitForSeconds(.8f);
        SceneManager.LoadScene(1);
    }
}
