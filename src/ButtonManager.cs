/*
 * Plain data with no behaviour: a label Text and an int unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    public Text levelText;
    public int isUnlocked;
}
