/*
 * Controls the home scene. Start may show an offline ad, sets up OneSignal, marks car 0 as owned,
 * finds the loader overlay and enlarges the selected control button. Update refreshes the diamond
 * count and maps Escape to closing the topmost open panel. A car counts as owned when its CarID
 * key holds 8: SelectCar buys a car with TotalDaimonds, and SetCar stores the current car and
 * highlights its tile. The three scene launchers set GameMode to 0, 1 or 2, reset the session
 * flags and load GamePlay in the background while the loader shows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


[Serializable]
public class GameManager : MonoBehaviour
{
    public Button steeringControlBtn;
    public Button dragControlButton;
    public GameObject CarPanel;
    GameObject loader;
    public int[] carPrice;
    public GameObject[] cars;
    public GameObject[] carLock;
    public Image adImage;
    int i;
    int currentindex;
    public GameObject HomePageGameLable;
    public GameObject exitDailog, gameModepanel, gameSettingPanel, coinDailog, nointernetdailog;
    private static OneSignal.NotificationOpened rd;

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    void Start()
    {
        // The offline ad shows only while From still reads Splash and totalcount is positive.
        // SwitchScene, loadCircleScene and loadEightScene write Home.
        if (PlayerPrefs.GetString("From", "Splash").Equals("Splash"))
        {
            if (PlayerPrefs.GetInt("totalcount") > 0)
            {
                ReadJson.Instance.ShowOfflineAds(adImage);
            }
        }


        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
        .HandleNotificationOpened(HandleNotificationOpened)
        .EndInit();

        // Written on every Start, so the first car is always owned and selectable.
        PlayerPrefs.SetInt("CarID0", 8);


        // The loader must be child 12 of the object named MainCanvas; if no such object exists,
        // Find returns null and this line throws.
        loader = GameObject.Find("MainCanvas").transform.GetChild(12).gameObject;

        //setting functionality here

        if (PlayerPrefs.GetInt("ControlSelection", 0) == 0)
        {
            steeringControlBtn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);
            dragControlButton.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
        }
        else
        {
            dragControlButton.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);
            steeringControlBtn.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
        }
    }

    void Update()
    {
        // Read every frame, so a purchase or reward shows in the counter at once.
        CarPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("TotalDaimonds", 0).ToString();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The checks run in this order, and only the first open panel closes. The coin dialog
            // is closed before the car panel. The car panel stays open while the loader is
            // showing. The exit dialog opens only when none of the listed panels is open.
            if (gameModepanel.active)
            {
                CanvasManager.instance.SetFalseObject(gameModepanel);
            }
            else if (exitDailog.active)
            {
                exitDailog.SetActive(false);
            }
            else if (gameSettingPanel.active)
            {
                CanvasManager.instance.SetFalseObject(gameSettingPanel);
            }

            else if (nointernetdailog.active)
            {
                nointernetdailog.SetActive(false);
            }

            else if (CarPanel.active)
            {
               
                    if (coinDailog.active)
                    {
                        coinDailog.SetActive(false);
                    }

                    else
                    {
                        if (!loader.activeSelf)
                        {
                            CanvasManager.instance.SetFalseObject(CarPanel);
                        }
                    }
                
            }

            else if (adImage.gameObject.active)
            {
                adImage.gameObject.SetActive(false);
            }

            else if (!gameSettingPanel.activeSelf && !CarPanel.activeSelf && !gameModepanel.activeSelf && !nointernetdailog.activeSelf && !adImage.gameObject.activeSelf)
            {
                exitDailog.SetActive(true);
            }
        }

    }

    public void ClickonDownloadButton1()
    {
        adImage.gameObject.SetActive(false);
        // Opens the link stored under "Applink" followed by the current App_ID; the stored default
        // is "0".
        Application.OpenURL(PlayerPrefs.GetString("Applink" + PlayerPrefs.GetInt("App_ID", 0), "0"));
    }

    public void clickCloseButton1()
    {
        adImage.gameObject.SetActive(false);
        // Cycles the ad index. With totalcount 3, an App_ID of 2 becomes 3, matches the count and
        // wraps to 0.
        PlayerPrefs.SetInt("App_ID", (PlayerPrefs.GetInt("App_ID") + 1));
        if (PlayerPrefs.GetInt("App_ID", 0) == PlayerPrefs.GetInt("totalcount", 0))
        {
            PlayerPrefs.SetInt("App_ID", 0);
        }
    }


    public void ControlSelection(int k)
    {
        PlayerPrefs.SetInt("ControlSelection", k);
        // 0 enlarges the steering button and any other value enlarges the drag button, matching
        // what Start shows.
        if (k == 0)
        {
            steeringControlBtn.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);
            dragControlButton.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
        }
        else
        {
            dragControlButton.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);
            steeringControlBtn.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
        }
    }

    public void SwitchScene()
    {
        
        // "Home" stops the offline ad in Start when this scene loads again. GameMode 0 is read in
        // GamePlay, and the loader covers the background load.
        PlayerPrefs.SetString("From","Home");
        PlayerPrefs.SetInt("OnlyOnceTimeCall", 0);
        PlayerPrefs.SetInt("watchVideoSuccess", 0);
        Soundmanager.instance.Button_Clickbutton();
        PlayerPrefs.SetInt("GameMode", 0);
        loader.SetActive(true);
        SceneManager.LoadSceneAsync("GamePlay");
    }
    public void SetTrue(GameObject gameObject)
    {
        gameObject.SetActive(true);
    }

    public void SetFalse(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void loadCircleScene()
    {
        PlayerPrefs.SetString("From", "Home");
        PlayerPrefs.SetInt("OnlyOnceTimeCall", 0);
        PlayerPrefs.SetInt("watchVideoSuccess", 0);
        Soundmanager.instance.Button_Clickbutton();
        PlayerPrefs.SetInt("GameMode", 1);
        loader.SetActive(true);
        SceneManager.LoadSceneAsync("GamePlay");
    }

    public void loadEightScene()
    {
        PlayerPrefs.SetString("From", "Home");
        PlayerPrefs.SetInt("OnlyOnceTimeCall", 0);
        PlayerPrefs.SetInt("watchVideoSuccess", 0);
        Soundmanager.instance.Button_Clickbutton();
        PlayerPrefs.SetInt("GameMode", 2);
        loader.SetActive(true);
        SceneManager.LoadSceneAsync("GamePlay");
    }
    

    public void showVideoAdd()
    {
        // Runs the ads object's coroutine on this MonoBehaviour, so it stops if this object is
        // destroyed.
        StartCoroutine(GoogleMobileAdsDemoScript1.Instance.checkInternetConnection());
    }
    
    public void Exit()
    {
        Application.Quit();
    }

    public void SelectCar(int cID)
    {

        // cars, carLock, carPrice and the tiles under CarPanel's child 0/2 must share the same cID
        // index. Example: with 500 diamonds and a price of 300, the car is bought and 200 remains.
        if (PlayerPrefs.GetInt("CarID" + cID.ToString()) != 8)
        {
            print("car not purchase  0 ");
            if (PlayerPrefs.GetInt("TotalDaimonds") >= carPrice[cID])
            {
                PlayerPrefs.SetInt("TotalDaimonds", PlayerPrefs.GetInt("TotalDaimonds") - carPrice[cID]);
                PlayerPrefs.SetInt("CarID" + cID.ToString(), 8);
                carLock[cID].SetActive(false);
                cars[cID].SetActive(true);
                PlayerPrefs.SetInt("Car", cID);

                for (int i = 0; i < cars.Length - 1; i++)
                {
                    CarPanel.transform.GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
                CarPanel.transform.GetChild(0).GetChild(2).GetChild(cID).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
            }
            else
            {
                print("car not purchase");
                coinDailog.SetActive(true);
            }
        }
        // Always called: an owned car is simply selected, and an unaffordable one makes SetCar do
        // nothing because its key is not 8.
        SetCar(cID);
    }
    public void SetCar(int cID)
    {
        // Only owned cars can be selected; every tile is reset to white before the chosen one
        // turns red.
        if (PlayerPrefs.GetInt("CarID" + cID.ToString()) == 8)
        {
            PlayerPrefs.SetInt("Car", cID);
            print("car id 00000---> " + PlayerPrefs.GetInt("Car"));

            for (int i = 0; i <= cars.Length - 1; i++)
            {
                CarPanel.transform.GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
            CarPanel.transform.GetChild(0).GetChild(2).GetChild(cID).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
    }
    /// <summary>
    /// Unlocks every owned car and marks the saved car red; the default car is 0.
    /// </summary>
    public void ShowCars()
    {
        print("car id---> " + PlayerPrefs.GetInt("Car", 0));
        for (int i = 0; i <= cars.Length - 1; i++)
        {
            if (PlayerPrefs.GetInt("CarID" + i) == 8)
            {
                cars[i].SetActive(true);
                carLock[i].SetActive(false);
            }
            if (i == PlayerPrefs.GetInt("Car"))
            {
                CarPanel.transform.GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
            }
        }
    }
}
