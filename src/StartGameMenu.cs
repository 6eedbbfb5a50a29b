/*
 * Drives the main menu. On Awake it sets time to normal, loads coins and flags from PlayerPrefs,
 * runs first-launch setup, may show a rating prompt, and shows either the level list or the main
 * buttons. Picking a level saves its index as "LevelSelect" and loads scene 1 asynchronously
 * behind a loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
public class StartGameMenu : MonoBehaviour
{

    public GameObject loading;
    public GameObject Level;
    public GameObject Back;
    public GameObject Bonus;
    public GameObject Shar;
    public GameObject Select_Car;

    /// <summary>
    /// Copy of the "Level" flag, which GameManager.Next sets to 1 so this menu opens on the level
    /// list.
    /// </summary>
    int openLevelList;
    public GameObject play;
    public NativePopUpsTab NativPopup;
    private bool lerpon;
    int unlockedLevel;
    public Text ScoreText;
    public int Coin;
    int b;
    public GameObject MainScreen;
    public Image LoadingImage;
    // bool Daily Bonus
    string DailyBonusManage;
    string DailyBonusMoneyManage;
    string DailyBonusClaim;

    void Awake()
    {
        // Starts at normal speed whatever timeScale the previous scene left.
        Time.timeScale = 1.0f;
        unlockedLevel = PlayerPrefs.GetInt("UnlockLevel");
      
        openLevelList = PlayerPrefs.GetInt("Level");
       
        Coin = PlayerPrefs.GetInt("Coin");
      
        ScoreText.text = Coin + "$";
        StartupSetting();
        // levelNumber is the last level index plus 1. The rate prompt appears after odd-indexed
        // levels (levelNumber 2, 4, …) until "Rated" is set. A fresh install gives levelNumber 1,
        // so there is no prompt.
        int levelNumber = PlayerPrefs.GetInt("LevelSelect") + 1;
        if (levelNumber != 0 && levelNumber % 2 == 0 && PlayerPrefs.GetInt("Rated") == 0)
        {
            NativPopup.RateDialogPopUp();
        }
        if (openLevelList == 1)
        {
            Level.SetActive(true);
            play.SetActive(false);
            MainScreen.SetActive(true);
            Bonus.SetActive(false);
            Shar.SetActive(false);
            Select_Car.SetActive(false);
            // The flag is cleared in both branches, so opening on the level list happens once per
            // Next.
            PlayerPrefs.SetInt("Level", 0);
        }
        else
        {
            Level.SetActive(false);
            play.SetActive(true);
            MainScreen.SetActive(true);
            PlayerPrefs.SetInt("Level", 0);
            Bonus.SetActive(true);
            Shar.SetActive(true);
            Select_Car.SetActive(true);
        }

    }
    IEnumerator LoadAsynchronously()
    {

        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        play.SetActive(false);
        loading.SetActive(true);
        while (!operation.isDone)
        {
            // Async loading reports progress up to 0.9 before activation, so the value is
            // rescaled; for example, 0.45 fills half the bar.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            LoadingImage.fillAmount = progress;
            yield return null;
        }
        yield return null;
    }
    public void Levelselect(int i)
    {
        unlockedLevel = PlayerPrefs.GetInt("UnlockLevel");
        Back.SetActive(false);
        Level.SetActive(false);
        // GameManager.Awake reads this to turn on Level[i] and use its spawn point in scene 1.
        PlayerPrefs.SetInt("LevelSelect", i);
        StartCoroutine(LoadAsynchronously());
        Time.timeScale = 1.0f;
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void StartupSetting()
    {
        // Runs only while "StartGame" is 0 and sets it to 1 at the end, so these defaults are
        // written once per install.
        if (PlayerPrefs.GetInt("StartGame") == 0)
        {
            PlayerPrefs.SetString("PlayDate", System.DateTime.Now.ToString());

            // Each of the three strings holds seven comma-separated zeros.
            DailyBonusManage = 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0;
            PlayerPrefs.SetString("ClaimManage", DailyBonusManage);

            DailyBonusMoneyManage = 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0;
            PlayerPrefs.SetString("ClaimMoneyManage", DailyBonusMoneyManage);

            DailyBonusClaim = 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0;
            PlayerPrefs.SetString("DailyBonusClaim", DailyBonusClaim);

            PlayerPrefs.SetInt("Reward", 1);

            PlayerPrefs.SetInt("firstclaim", 1);
            PlayerPrefs.SetInt("StartGame", 1);

        }
    }
}
