/*
 * Shows the on-screen control layout and track chosen by saved preferences. It also relays button
 * presses and, in one control mode, the steering wheel to the shared Car instance. Start reads
 * ControlSelection and ControlSelectionLeftRight to switch six Controls objects, and GameMode to
 * pick one of two GameModeTrack objects. Update copies the wheel value into Car while
 * ControlSelection is 0. Retry and backtoHomeScene show a canvas child, reset preference flags,
 * schedule an interstitial ad and load a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Collections;

public class InputSystem : MonoBehaviour
{
    public GameObject gameOverTXT;
    public GameObject no_connection_dailog;
    public GameObject[] Controls;
    public GameObject[] GameModeTrack;

    void Start()
    {

        // The two preferences give four layouts. Any value other than 0 or 1 matches no branch and
        // leaves Controls as the scene set them. Controls needs at least six elements.
        if (PlayerPrefs.GetInt("ControlSelection", 0) == 0 && PlayerPrefs.GetInt("ControlSelectionLeftRight", 0) == 0)
        {
            Controls[0].SetActive(false);
            Controls[1].SetActive(false);
            Controls[2].SetActive(true);
            Controls[3].SetActive(true);
            Controls[4].SetActive(false);
            Controls[5].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("ControlSelection", 0) == 0 && PlayerPrefs.GetInt("ControlSelectionLeftRight", 0) == 1)
        {

            print("right steering");
            Controls[0].SetActive(true);
            Controls[1].SetActive(false);
            Controls[2].SetActive(true);
            Controls[3].SetActive(false);
            Controls[4].SetActive(false);
            Controls[5].SetActive(false);
            // This moves Controls[2] to the bottom-right anchor, 173 units left of it and 174 up.
            Controls[2].GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0f);
            Controls[2].GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0f);
            Controls[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(-173f, 174f);

        }
        else if (PlayerPrefs.GetInt("ControlSelection", 0) == 1 && PlayerPrefs.GetInt("ControlSelectionLeftRight", 0) == 0)
        {

            print("left arrow");
            Controls[0].SetActive(false);
            Controls[1].SetActive(true);
            Controls[2].SetActive(false);
            Controls[3].SetActive(true);
            Controls[4].SetActive(false);
            Controls[5].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("ControlSelection", 0) == 1 && PlayerPrefs.GetInt("ControlSelectionLeftRight", 0) == 1)
        {

            print("right arrow");
            Controls[0].SetActive(true);
            Controls[1].SetActive(false);
            Controls[2].SetActive(false);
            Controls[3].SetActive(false);
            Controls[4].SetActive(true);
            Controls[5].SetActive(false);
        }

        // Any GameMode other than 0 selects the second track.
        if (PlayerPrefs.GetInt("GameMode", 0) == 0)
        {
            GameModeTrack[0].SetActive(true);
            GameModeTrack[1].SetActive(false);

        }
        else
        {
            GameModeTrack[0].SetActive(false);
            GameModeTrack[1].SetActive(true);
        }
    }

    void Update () {

        // The wheel drives steering only in this mode, and its value is negated. A clamped 0.5
        // becomes a steerInput1 of -0.5.
        if (PlayerPrefs.GetInt("ControlSelection",0) == 0)
        {
            Car.Instance.steerInput1 = -SteeringWheel.Instance.GetClampedValue();
        }
    }


    #region Buttons
    public void accelerateDown()
    {

        Car.Instance.Throttle = 1f;
    }

    /// <summary>
    /// Releasing accelerate also clears EBrake, so the brake set by reverse stays on until then.
    /// </summary>
    public void accelerateUp()
    {
        Car.Instance.Throttle = 0f;

        
        Car.Instance.EBrake = 0f;
    }

    public void reverse()
    {
        Car.Instance.EBrake = 1f;
    }



    public void LeftDown()     
    {
        Car.Instance.steerInput1 = 1f;        
    }

    /// <summary>
    /// This sets steering to 0 whichever direction was held, since RightDown has no release handler
    /// here.
    /// </summary>
    public void LeftUp()
    {
        Car.Instance.steerInput1 = 0;
    }


    public void RightDown()
    {
        Car.Instance.steerInput1 = -1f;
    }
   

    public void Retry()
    {
        // This activates the child at index 7 of the object named MainCanvas.
        GameObject.Find("MainCanvas").transform.GetChild(7).gameObject.SetActive(true);
        
        PlayerPrefs.SetInt("OnlyOnceTimeCall", 1);
        PlayerPrefs.SetInt("watchVideoSuccess", 0);
        Soundmanager.instance.Button_Clickbutton();
        gameOverTXT.gameObject.SetActive(false);
        // WaitForSeconds in waitforaddload uses scaled time, so it would not advance while
        // timeScale is 0.
        Time.timeScale = 1;
        
        // The wait runs on the ad manager, which the scene load keeps, so it outlives this object.
        GoogleMobileAdsDemoScript1.Instance.StartCoroutine(waitforaddload());
         
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// It waits one second of scaled time, then asks the ad manager to show an interstitial.
    /// </summary>
    IEnumerator waitforaddload()
    {
        yield return new WaitForSeconds(1f);
        GoogleMobileAdsDemoScript1.Instance.ShowInterstitial();
    }

    public void backtoHomeScene()
    {
        GameObject.Find("MainCanvas").transform.GetChild(7).gameObject.SetActive(true);
        
        GoogleMobileAdsDemoScript1.Instance.StartCoroutine(waitforaddload());
        PlayerPrefs.SetInt("OnlyOnceTimeCall", 1);
        PlayerPrefs.SetInt("watchVideoSuccess", 0);
        Soundmanager.instance.Button_Clickbutton();
        SceneManager.LoadSceneAsync("Home");
        // These flags are written after the load is only requested, so they are stored before the
        // Home scene starts.
        PlayerPrefs.SetInt("showAdd", 0);
        PlayerPrefs.SetInt("splash", 0);
    }

    public void showVideoAdd()
    {
        
        // The connection check runs on this object, so it stops if the object is destroyed.
        StartCoroutine(GoogleMobileAdsDemoScript1.Instance.checkInternetConnection());
    }

    public void showVideoAddClickonContinue()
    {
        // This differs from showVideoAdd only by clearing OnlyOnceTimeCall first.
        PlayerPrefs.SetInt("OnlyOnceTimeCall",0);
        StartCoroutine(GoogleMobileAdsDemoScript1.Instance.checkInternetConnection());

    }

    public void setTrue(GameObject object1)
    {
        object1.SetActive(true);

    }
    public void setFalse(GameObject object1)
    {
        object1.SetActive(false);
    }


    public void StopCoroutinetimer()
    {
        
        Soundmanager.instance.Clock_ticButtonstop();
        // Stopping by string name affects only coroutines that Car started by the name StartTimer.
        Car.Instance.StopCoroutine("StartTimer");
        

    }



    #endregion
}
