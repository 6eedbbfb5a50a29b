/*
 * Static UI helpers: GenerateMessage spawns a prefab under a parent, keeping its local layout,
 * writes the text into its Text component and destroys it after timeToDestroy seconds, and
 * SetButtonsActiveState shows or hides the GameObjects of two buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudColor
{
    public static void GenerateMessage(GameObject messagePrefab, Transform messageParent, string message, float timeToDestroy)
    {
        GameObject tempMessage = Object.Instantiate(messagePrefab);
        tempMessage.transform.SetParent(messageParent, false);
        tempMessage.GetComponent<Text>().text = message;
        Object.Destroy(tempMessage, timeToDestroy);
    }

    public static void SetButtonsActiveState(Button fButton, bool fButtonStatus, Button sButton, bool sButtonStatus)
    {
        fButton.gameObject.SetActive(fButtonStatus);
        sButton.gameObject.SetActive(sButtonStatus);
    }
}
