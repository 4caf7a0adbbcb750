/*
 * Handles the menu and in-game UI buttons: scene changes, quitting, opening store pages, showing
 * and hiding objects, and turning audio on or off. Awake fills the statistics panel from
 * PlayerPrefs values stored under GameManager keys, but only in scene 0. The static mode field
 * carries the chosen game mode across scene loads, and each audio toggle saves its new state to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UIFunctions : MonoBehaviour
{
    /// <summary>
    /// Static so the chosen mode survives the scene load; LoadLevel sets it for levels 1 and 2,
    /// and GameManager sets it again when a round starts.
    /// </summary>
    public  static string mode = string.Empty;




    public AudioSource music;
    public AudioSource sounds1;
    public AudioSource sounds2;

    public Sprite soundOnImg;
    public Sprite soundOffImg;
    public Sprite musicOnImg;
    public Sprite musicOffImg;

    public Button soundBtn;
    public Button musicBtn;
    public AudioListener audiListen;


    // All Text Feilds ofHighScore Panel
    public Text ColorRoundsPlayed;
    public Text HSColorMode;
    public Text MaxColors;
    public Text TotalColors;

    public Text SpeedRoundPlayed;
    public Text HSSpeedMode;



    /// <summary>
    /// Keys that were never saved read as 0, so a first launch shows zeros on every statistic.
    /// </summary>
    void Awake()
    {


        //Statistics Panel
        if (Application.loadedLevel == 0)
        {
            ColorRoundsPlayed.text = "Rounds Played: " + PlayerPrefs.GetInt(GameManager.RoundsPlayedColorModeKEY, 0);
            HSColorMode.text = "Highest Score: " + PlayerPrefs.GetInt(GameManager.HighScoreColorModerKEY, 0);
            MaxColors.text = "Max Colors: " + PlayerPrefs.GetInt(GameManager.MaxColorsCollectedKEY, 0);
            TotalColors.text = "Total Colors: " + PlayerPrefs.GetInt(GameManager.ColorsCollectedKEY, 0);
            
            SpeedRoundPlayed.text = "Rounds Played: " + PlayerPrefs.GetInt(GameManager.RoundsPlayedSpeedModeKEY, 0);
            HSSpeedMode.text = "Highest Score: " + PlayerPrefs.GetInt(GameManager.HighScoreSpeedModeKEY, 0);
           
        }


    }

    void Update()
    {
        // GetKey stays true on every frame the key is held, so Quit may be called repeatedly.
        // Outside scene 0, Escape does nothing.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (Application.loadedLevel == 0)
            {
                Quit();
            }
        }

    }
    
    public void NewGame()
    {
        // Loads scene 1 directly, without the ad; GameManager sets mode when the scene wakes.
        Application.LoadLevel(1);
    }
    
    
    public void ReloadLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void LoadLevel(int level)
    {
        // The ad is requested before the scene change. Level numbers other than 1 and 2 keep the
        // previous mode.
        GameManager.ShowADS(0);
        if (level == 1)
            mode = "Color";

        if (level == 2)
            mode = "Speed";

        Application.LoadLevel(level);


    }

    public void Home()
    {
        Application.LoadLevel(0);
       

    }


    public void showLeaderBoard()
    {
        Debug.Log("234");
    }


    public void Quit()
    {
        Application.Quit();
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
    }

    public void RateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
    }


    public void HideObject(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void ShowObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void musicOff()
    {
        // This changes the global listener volume, which silences every audio source, not only the
        // music. Only an exact 0 counts as muted, so a volume of 0.5 goes to 0 on the next call.
        if (AudioListener.volume == 0.0f)
        {
            AudioListener.volume = 1.0f;
            musicBtn.GetComponent<Image>().sprite = musicOnImg;
            PlayerPrefs.SetInt("music", 1);

        }
        else
        {
            AudioListener.volume = 0.0f;
            musicBtn.GetComponent<Image>().sprite = musicOffImg;
            PlayerPrefs.SetInt("music", 0);
        }

    }

    public void sounds()
    {
        // Each source is flipped separately. If the two start in different states, they stay
        // different, and the button image and the saved value follow sounds1 only.
        sounds1.enabled = !sounds1.enabled;
        sounds2.enabled = !sounds2.enabled;

        if (sounds1.enabled)
        {
            soundBtn.GetComponent<Image>().sprite = soundOnImg;
            PlayerPrefs.SetInt("sounds", 1);
        }
        else
        {
            soundBtn.GetComponent<Image>().sprite = soundOffImg;
            PlayerPrefs.SetInt("sounds", 0);

        }
    }

}
