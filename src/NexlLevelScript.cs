/*
 * Ends the level when an object tagged Player enters this trigger. It shows the completion menu,
 * sets the next unlock key and sets a reward by level range. Coroutines then add the reward to the
 * saved coins, count the score up, drain the remaining time on screen, and finally play fireworks
 * and freeze the car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NexlLevelScript : MonoBehaviour {
    public GameManager Gamemanager;
    float c;
    float displaySeconds;
    float displayMinutes;
    float timeLeft;
    public int roundedTimer;
    int StarScore;
    private void Start()
    {
        Gamemanager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager> ();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Gamemanager.Anim_Enter_Sound.Play();
            StartCoroutine(PlayerWait());
            Gamemanager.ScoreText.text = Gamemanager.Score.ToString();
            int levelIndex = PlayerPrefs.GetInt("LevelSelect");
            Gamemanager.CompeleteLevelMenu.SetActive(true);
            Gamemanager.Ui.SetActive(false);
            Gamemanager.EngineAudio.SetActive(false);
            StartCoroutine(wait());
            // The key is the level index plus 2 as text; for example, level index 0 writes "2" =
            // 1.
            PlayerPrefs.SetInt((levelIndex + 2).ToString(), 1);
        
            // Reward by range: 0–9 gives 1000, 10–19 gives 1500, 20–27 gives 2000. It is set
            // before PlayerWait resumes, so with index 12 and 300 saved coins the stored total
            // becomes 1800.
            if (levelIndex < 10 && levelIndex >= 0)
            {
                Gamemanager.Score = 1000;
            }
            if (levelIndex < 20 && levelIndex >= 10)
            {
                Gamemanager.Score = 1500;
            }
            if (levelIndex < 28 && levelIndex >= 20)
            {
                Gamemanager.Score = 2000;
            }

        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.7f);
        Gamemanager.Effect.SetActive(true);
        Gamemanager.Firework_Sound.Play();
        Gamemanager.BG_Sound.volume = 0.5f;
        Gamemanager.Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }
    IEnumerator PlayerWait()
    {
        yield return new WaitForSeconds(0.5f);

        timeLeft = Gamemanager.timer.timeLeft;
        StartCoroutine(ScoreWait());
        StartCoroutine(Timewait());
        Gamemanager.TimeText.text = Gamemanager.timer.TimerText.text;
        // Disabling the timer stops its countdown, so it no longer calls GameOver once the level
        // is done.
        Gamemanager.timer.enabled = false;
        int finalscore = Gamemanager.Score + PlayerPrefs.GetInt("Coin");
        PlayerPrefs.SetInt("Coin", finalscore);
    }

    IEnumerator ScoreWait()
    {
        // Counts up in steps of 100, so 1000 shows 0, 100 … 1000 over 11 steps; each tiny wait
        // lasts about one frame.
        for (int i = 0; i <= Gamemanager.Score; i = i + 100)
        {
            Gamemanager.ScoreText.text = i.ToString();
            yield return new WaitForSeconds(0.00001f);
            Gamemanager.Coin_Sound.Play();
        }
    }

    IEnumerator Timewait()
    {
        for (int j = 0; timeLeft > 0; j++)
        {
            // Drains at 100 units per second of scaled time, so 180 left takes about 1.8 s; the
            // seconds clamp hides a negative last step.
            timeLeft -= Time.deltaTime * 100;
            displaySeconds = ((int)timeLeft % 60);
            displayMinutes = ((int)timeLeft / 60);
            if (displaySeconds <= 0)
            {
                displaySeconds = 0;
            }
            Gamemanager.TimeText.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
            yield return new WaitForSeconds(0.010f);
        }
    }
}
