/*
 * Runs the car showroom: the camera orbits a target while one car at a time is shown, and next and
 * previous step through the cars. The select, buy and customize buttons follow from the player's
 * coins and ownership flags. Ownership is stored as PlayerPrefs "vehicle"+index = 1, and the
 * chosen car as "vehicleIndex" and "unlockcars". The coin balance is shared with
 * StartGameMenu.Coin. Suspension sliders are saved and applied to the shown car every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{
    #region Variables
    int fCam;
    int sCam;
    public int cam;
    [Header("Camera")]
    [SerializeField]
    Transform target;
    [SerializeField, Range(10, 50)]
    int cameraRotationSpeed;

    [Space]
    [Header("Buttons")]
    [SerializeField]
    Button nextButton;
    [SerializeField]
    Button previousButton;
    [SerializeField]
    Button selectButton;
    [SerializeField]
    Button buyButton;

    [Space]
    [Header("Message")]
    public Transform toastMPoint;
    [SerializeField]
    GameObject toastVSuccess;
    public GameObject toastVFail;

    public int vehicleIndex;
    public float[] vehiclePrice;

    public GameObject[] vehicles;
    public Text VehiclePrice;
    public Text Score;
    public StartGameMenu Gamemenu;
    public GameObject[] TouchPad;
    public GameObject Customize_Button;
    #endregion
    public Slider FrontWheelSuspension;
    public Slider RearWheelSuspension;
    #region RuningMethod
    void Awake()
    {

        Time.timeScale = 1.0f;

        // The first car is always owned.
        PlayerPrefs.SetInt("vehicle0", 1);
        for (int i = 0; i < vehicles.Length; i++)
        {
            vehicles[i].SetActive(false);

            float temp = PlayerPrefs.GetInt("vehicle" + i + string.Empty);

            if (temp == 1)
            {
                // A zero price lets an owned car pass the coin check in CheckButtons.
                vehiclePrice[i] = 0;
            }
        }
        vehicleIndex = PlayerPrefs.GetInt("vehicleIndex");
        // On a first run the saved index is 0, so the first car is shown.
        TouchPad[vehicleIndex].SetActive(true);
        vehicles[vehicleIndex].SetActive(true);


        CheckButtons();
    }

    void Update()
    {
        // Orbits this transform around the target about the downward axis at cameraRotationSpeed
        // degrees per second.
        transform.RotateAround(target.transform.position, Vector3.down, cameraRotationSpeed * Time.deltaTime);

        PlayerPrefs.SetFloat("FrontWheelSuspension", FrontWheelSuspension.value);
        PlayerPrefs.SetFloat("RearWheelSuspension", RearWheelSuspension.value);

        // Wheels 0 and 1 take the front slider and wheels 2 and 3 the rear; the values are
        // rewritten every frame.
        vehicles[vehicleIndex].GetComponent<EVP.VehicleController>().wheels[0].wheelCollider.suspensionDistance = FrontWheelSuspension.value;
        vehicles[vehicleIndex].GetComponent<EVP.VehicleController>().wheels[1].wheelCollider.suspensionDistance = FrontWheelSuspension.value;

        vehicles[vehicleIndex].GetComponent<EVP.VehicleController>().wheels[2].wheelCollider.suspensionDistance = RearWheelSuspension.value;
        vehicles[vehicleIndex].GetComponent<EVP.VehicleController>().wheels[3].wheelCollider.suspensionDistance = RearWheelSuspension.value;
    }
    #endregion
    #region MyMethod
    // check then set or reset the state of buttons (enabled or disabled)
    void CheckButtons()
    {
        // Next is hidden at the last index and previous at index 0, which keeps NextPrevious
        // inside the array.
        if (vehicleIndex < 1)
			
        {
            HudColor.SetButtonsActiveState(nextButton, true, previousButton, false);
        }
        else if (vehicleIndex >= 1 && vehicleIndex < (vehicles.Length - 1))
        {
            HudColor.SetButtonsActiveState(nextButton, true, previousButton, true);
        }
        else if (vehicleIndex == (vehicles.Length - 1))
        {
            HudColor.SetButtonsActiveState(nextButton, false, previousButton, true);
        }
        VehiclePrice.text = "$" + vehiclePrice[vehicleIndex];

        float H = Gamemenu.Coin;

        float temp = PlayerPrefs.GetInt("vehicle" + vehicleIndex + string.Empty);


        // Owned cars cost 0, so they take this branch whenever coins are not negative; with 500
        // coins, an unowned car priced 3000 shows Buy.
        if (H >= vehiclePrice[vehicleIndex])
        {
            if (temp == 1)
            {
                // The owned car that matches "unlockcars" is the current choice, so only Customize
                // is offered; other owned cars offer Select.
                if (PlayerPrefs.GetInt("unlockcars") == vehicleIndex)
                {
                    HudColor.SetButtonsActiveState(selectButton, false, buyButton, false);
                    Customize_Button.SetActive(true);
                }
                else
                {
                    HudColor.SetButtonsActiveState(selectButton, true, buyButton, false);
                    Customize_Button.SetActive(false);
                }
            }
            else
            {
                HudColor.SetButtonsActiveState(selectButton, false, buyButton, true);
                Customize_Button.SetActive(false);
            }

        }
        else
        {
            // Buy stays visible even when the car can't be afforded; pressing it shows the fail
            // toast.
            HudColor.SetButtonsActiveState(selectButton, false, buyButton, true);
            Customize_Button.SetActive(false);
        }
    }
    #endregion

    #region ServerMethod
    // buttons use this method in case to swap between vehicles
    public void NextPrevious(int value)
    {
        // value is +1 or -1 from the buttons; the old car and its touch pad are hidden before the
        // index moves.
        TouchPad[vehicleIndex].SetActive(false);
        vehicles[vehicleIndex].SetActive(false);
        vehicleIndex += value;
        vehicles[vehicleIndex].SetActive(true);
        TouchPad[vehicleIndex].SetActive(true);
        Color touchcolor = TouchPad[vehicleIndex].GetComponent<Image>().color;
        touchcolor.a = 0f;
        // The touch pad stays active, but its image is made fully transparent.
        TouchPad[vehicleIndex].GetComponent<Image>().color = touchcolor;
        CheckButtons();
    }

    // select current selected vehicle index, then save its value
    public void SetVehicleIndex()
    {

        HudColor.SetButtonsActiveState(selectButton, false, buyButton, false);

        // GameManager.Awake reads "vehicleIndex" to pick its car; "unlockcars" marks the selection
        // for CheckButtons.
        PlayerPrefs.SetInt("vehicleIndex", vehicleIndex);
        PlayerPrefs.SetInt("unlockcars", vehicleIndex);
        Customize_Button.SetActive(true);
    }

    // check then set availability of buy the current selected vehicle by the available player money
    public void PurchaseVehicle()
    {
        float playerMoney = Gamemenu.Coin;
        if (playerMoney >= vehiclePrice[vehicleIndex])
        {
            PlayerPrefs.SetInt("vehicle" + vehicleIndex + string.Empty, 1);
            // The reduced balance is shown and stored in Gamemenu.Coin and the "Coin" key.
            playerMoney -= vehiclePrice[vehicleIndex];
            Score.text = playerMoney + "$";
            Gamemenu.Coin = (int)playerMoney;
            PlayerPrefs.SetInt("Coin", Gamemenu.Coin);
            // Zeroing the price makes the CheckButtons call below offer Select.
            vehiclePrice[vehicleIndex] = 0;

            GameObject tempMessage = Instantiate(toastVSuccess);
            tempMessage.transform.SetParent(toastMPoint, false);
        }
        else if (playerMoney < vehiclePrice[vehicleIndex])
        {
            GameObject tempMessage = Instantiate(toastVFail);
            tempMessage.transform.SetParent(toastMPoint, false);
        }
        CheckButtons();
    }
    #endregion
}
