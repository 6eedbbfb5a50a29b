using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour
{
    public static bool st = true;
    string Timervalue;
    public int roundedTimer;
    public static string current;
    public Text TimerText;
    float displaySeconds;
    float displayMinutes;
    public float timeLeft = 300;
    private void Start()
    {
        TimerText = TimerText.GetComponent<Text>();
    }
    void Update()
    {
        // Time counts down at twice scaled time, starting from 300, so the display starts at 05:00.
        timeLeft -= (Time.deltaTime * 2);
        // give an integer.
        roundedTimer = Mathf.CeilToInt(timeLeft);

        // extracting seconds
        displaySeconds = (roundedTimer % 60);

        // extracting minutes
        displayMinutes = (roundedTimer / 60);
        if (displaySeconds <= 0)
        {
            displaySeconds = 0;
        }
        current = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
      
        TimerText.text = current;

        if (roundedTimer == 0)
        {
            // GameManager must be on the same GameObject as this timer.
            transform.GetComponent<GameManager>().GameOver();
        }

    }
}
