using UnityEngine;
using UnityEngine.UI;

public class RatingManager : MonoBehaviour
{
    [HideInInspector]
    public AudioSource buttonSound;
    public StartGameMenu startgamescript;
    [System.Serializable]
    public class Level
    {
        public string levelText;
        public int isUnlocked;
        public bool isInteractable;
    }

    public Level[] levelListNew;

    public GameObject[] Level_Button;
    public Image[] Unlock_Image;
    // Use this for initialization
    void Start()
    {
        // Level 0 is forced unlocked in the data regardless of saved prefs, then FillList applies
        // the data to the buttons.
        levelListNew[0].isUnlocked = 1;
        levelListNew[0].isInteractable = true;
        Unlock_Image[0].enabled = false;
        FillList();
    }


    //fill list according to index && also get the value isUnlcoked from playerpref
    void FillList()
    {
        // This assumes 28 levels. Level_Button, levelListNew and Unlock_Image must each hold at
        // least 28 entries.
        for (int i = 0; i < 28; i++)
        {
            ButtonManager levelclass = Level_Button[i].GetComponent<ButtonManager>();
            levelclass.levelText.text = levelListNew[i].levelText;
            // The unlock key is the button's label text, which matches the key NexlLevelScript
            // writes on finish.
            int unlockStatus = PlayerPrefs.GetInt(levelclass.levelText.text);
            if (unlockStatus == 1)
            {
                levelListNew[i].isUnlocked = 1;
                levelListNew[i].isInteractable = true;
                Unlock_Image[i].enabled = false;
            }
            // Levels not unlocked in prefs keep their serialized isUnlocked and isInteractable
            // values.
            levelclass.isUnlocked = levelListNew[i].isUnlocked;
            levelclass.GetComponent<Button>().interactable = levelListNew[i].isInteractable;
        }
    }

    void SaveAll()
    {
        // Only the first 10 buttons are saved.
        GameObject[] gameArr = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gameArr[i] = Level_Button[i].gameObject;
            ButtonManager levelclass = gameArr[i].GetComponent<ButtonManager>();
            PlayerPrefs.SetInt(levelclass.levelText.text, levelclass.isUnlocked);
        }
    }
}
