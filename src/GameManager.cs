/*
 * Runs one gameplay scene. On load it reads the chosen level and car from PlayerPrefs, turns on
 * that level and car at the level's spawn point, and picks scenery and skybox by level range. Its
 * public methods back the pause, resume, restart, home, next and share buttons by setting the menu
 * animators' "Home" flag and Time.timeScale. Other scripts use its fields: the level-end trigger
 * fills the score and time texts, and the timer calls GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Util;
using SA.Common.Pattern;

public class GameManager : MonoBehaviour
{
    public Transform Player;
    public GameObject GameOverMenu;
    public GameObject Pausemenu;
    public GameObject Pausebutton;
    public GameObject CompeleteLevelMenu;
    public GameObject[] Level;
    public GameObject[] playerpos;
    public Text TimeText;
    public timer timer;
    public GameObject Ui;
    public Text ScoreText;
    public int Score;
    /// <summary>
    /// Set on the first GameOver call. The timer can call GameOver on several frames near zero, so
    /// this flag lets the menu and sound run only once.
    /// </summary>
    bool Gameoverbool;
    public AudioSource Anim_Enter_Sound;
    public AudioSource Anim_Exit_Sound;
    public AudioSource BG_Sound;
    public SocialSharingTab SharScript;
    public IOSSocialUseExample IOSSharScript;
    public Transform Maincamera;
    public GameObject EngineAudio;
    public GameObject Terrain;
    public GameObject plain;
    public Material NightSkybox;
    public Material DaySkyBox;
    public AudioSource Coin_Sound;
    public GameObject Effect;
    public GameObject WaterEffect;

    public Transform[] Cars;
    public AudioSource Firework_Sound;

    private void Awake()
    {
        // Starts the scene at normal speed whatever timeScale the previous scene left.
        Timescale();
        int levelIndex = PlayerPrefs.GetInt("LevelSelect");
        Level[levelIndex].SetActive(true);

        int ChooseCar = PlayerPrefs.GetInt("vehicleIndex");
        Player = Cars[ChooseCar];
        Maincamera.GetComponent<EVP.VehicleCameraController>().target = Cars[ChooseCar];
        Cars[ChooseCar].gameObject.SetActive(true);
        Cars[ChooseCar].position = playerpos[levelIndex].transform.position;
        Cars[ChooseCar].rotation = playerpos[levelIndex].transform.rotation;
        // Depends on the car's child order: child 2's child 1 is taken as the engine audio and
        // child 5 as the water effect, so reordering the car hierarchy changes what these find.
        EngineAudio = Player.GetChild(2).transform.GetChild(1).gameObject;
        WaterEffect = Player.GetChild(5).gameObject;
        // Levels 0–24 use the plane and the night sky, and 25 and above use the terrain and the
        // day sky; for example, index 25 turns on only Terrain.
        if (levelIndex <= 24)
        {
            plain.SetActive(true);
            RenderSettings.skybox = NightSkybox;
        }
        if (levelIndex >= 25)
        {
            Terrain.SetActive(true);
            RenderSettings.skybox = DaySkyBox;
        }
    }

    public void Restart()
    {
        Timescale();
        Anim_Exit_Sound.Play();
        CompeleteLevelMenu.GetComponent<Animator>().SetBool("Home", true);
        GameOverMenu.GetComponent<Animator>().SetBool("Home", true);
        Pausemenu.GetComponent<Animator>().SetBool("Home", true);
        Timescale();
        StartCoroutine(ReStartWait());
    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, which is why Restart sets timeScale back to 1 first; at
    /// 0 this wait would never finish.
    /// </summary>
    IEnumerator ReStartWait()
    {
        yield return new WaitForSeconds(.5f);
        Application.LoadLevelAsync(Application.loadedLevel);
    }
    void OnApplicationPause()
    {
        AndroidNotificationManager.Instance.CancelAllLocalNotifications();

        // Earlier reminders are cancelled before scheduling, so repeated pauses leave one pending
        // reminder; 604800 seconds is seven days.
        AndroidNotificationBuilder notificationBuilder = new AndroidNotificationBuilder(IdFactory.NextId, "CarOffRoad", "Ridi since last week? Come back to on your Car now.!!!", 604800);
        System.DateTime todayDate = System.DateTime.Now;
        System.DateTime nextWeekDate = todayDate.AddDays(7f);
        System.TimeSpan diff = nextWeekDate - todayDate;
        notificationBuilder.SetRepeatDelay(System.Convert.ToInt32(diff.TotalSeconds));
        AndroidNotificationManager.Instance.ScheduleLocalNotification(notificationBuilder);
    }
    public void Sharing()
    {
        SharScript.ShareScreehshot(Score);
    }

    public void GameOver()
    {
        if (Gameoverbool == false)
        {
            Anim_Enter_Sound.Play();
            GameOverMenu.SetActive(true);
            Ui.SetActive(false);
            Gameoverbool = true;
        }
    }

    public void pause()
    {
        Pausemenu.GetComponent<Animator>().SetBool("Home", false);
        Anim_Enter_Sound.Play();
        Ui.SetActive(false);
        Pausemenu.SetActive(true);
        StartCoroutine(pausewait());
    }
    /// <summary>
    /// The 0.1 s wait runs in scaled time before the freeze, so the pause menu can start animating.
    /// Time stays frozen until Resume, Restart, Home or Next sets timeScale back to 1.
    /// </summary>
    IEnumerator pausewait()
    {
        yield return new WaitForSeconds(0.1f);
        Time.timeScale = 0.0f;
    }
    public void Reset()
    {
        // Recovers the car by lifting it one unit in world space and keeping only its heading,
        // with a 2 degree pitch and no roll. It then shifts the car 2 units along world X.
        Player.Translate(Vector3.up, Space.World);
        Vector3 eulerAngle = Player.transform.rotation.eulerAngles;

        Player.transform.rotation = Quaternion.Euler(2.0f, eulerAngle.y, 0.0f);
        Player.transform.position = new Vector3(Player.transform.position.x + 2, Player.transform.position.y, Player.transform.position.z);
    }
    public void Home()
    {
        Timescale();
        Anim_Exit_Sound.Play();
        Pausemenu.GetComponent<Animator>().SetBool("Home", true);
        GameOverMenu.GetComponent<Animator>().SetBool("Home", true);
        CompeleteLevelMenu.GetComponent<Animator>().SetBool("Home", true);
        StartCoroutine(Homewait());
    }
    IEnumerator Homewait()
    {
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevelAsync(0);
        Pausemenu.GetComponent<Animator>().SetBool("Home", false);
        GameOverMenu.GetComponent<Animator>().SetBool("Home", false);
        CompeleteLevelMenu.GetComponent<Animator>().SetBool("Home", false);
    }
    public void Resume()
    {
        Pausemenu.GetComponent<Animator>().SetBool("Home", true);
        Pausebutton.SetActive(true);
        Anim_Exit_Sound.Play();
        Timescale();
        Ui.SetActive(true);
    }
    public void Next()
    {
        Time.timeScale = 1.0f;
        Anim_Exit_Sound.Play();
        CompeleteLevelMenu.GetComponent<Animator>().SetBool("Home", true);
        // StartGameMenu reads "Level" == 1 on Awake to open straight on the level list, then
        // clears it.
        PlayerPrefs.SetInt("Level", 1);

        Application.LoadLevelAsync(0);

    }
    public void Timescale()
    {
        Time.timeScale = 1.0f;
    }
}
