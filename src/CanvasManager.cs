/*
 * Runs the home screen's UI. Start applies the saved control and sound choices from PlayerPrefs to
 * the widgets. Update slides the Content strip between x = 0 and x = -406: it follows the mouse
 * while the pointer is held, then glides toward the side of the swipe after release, using the
 * press position that pointerDown records and pointerUp compares against. The other public methods
 * are button handlers. They play the click sound through Soundmanager, open or close panels with
 * Animator clips, store settings, load the GamePlay scene or share the game on Android.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[Serializable]
public class CanvasManager : MonoBehaviour
{
	public GameObject Content;
	public GameObject MainHomePanel;
	public Sprite indicator1;
	public Sprite indicator2;
	public GameObject IndicatorSprite;
	public GameObject Loader;
	public Image Spin;
	public Image Tap;
	/// <summary>
	/// Mouse x recorded at press; "different" is release x minus this value, so its sign gives the
	/// swipe direction.
	/// </summary>
	float x;
	float different;
	bool pointerdown;
	bool pointerup;
	public Sprite soundOn, soundOff;
	public GameObject SoundObject;
	public GameObject ControlSettingLeftRight;
	public GameObject gameModepanel;
	/// <summary>
	/// Set in Start so other scripts, such as GameManager, can close panels through it; it is null
	/// until this Start has run.
	/// </summary>
	public static CanvasManager instance
	{
		get; set;
	}

	void Start()
	{
		instance = this;
		// The gameplay code sets timeScale to 0 on a crash, and that value carries into this
		// scene; without the reset, Animator clips and WaitForSeconds would stall.
		if (Time.timeScale == 0)
			Time.timeScale = 1;
		MainHomePanel.GetComponent<Animator>().Play("Main Panel Animation");
		// ControlSelection 0 is the default, so Spin is tinted on first launch; any other stored
		// value tints Tap.
		if (PlayerPrefs.GetInt("ControlSelection", 0) == 0)
			Spin.color = new Color32(167, 134, 134, 255);
		else
			Tap.color = new Color32(167, 134, 134, 255);
		// Sound defaults to 0, so the off sprite shows until the player turns sound on.
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
			SoundObject.GetComponent<Image>().sprite = soundOff;
		else
			SoundObject.GetComponent<Image>().sprite = soundOn;
		if (Loader.activeSelf)
			Loader.SetActive(false);
	}

	void Update()
	{
		if (pointerdown)
		{
			Vector2 pos = Content.GetComponent<RectTransform>().anchoredPosition;
			// While the pointer is held, the strip moves 10 units per frame in the mouse's
			// direction. Example: -400 moves to -410, which is below -407, so it is pulled back to
			// -406.
			if (Input.GetAxis("Mouse X") < 0)
			{
				if (pos.x > -406)
				{
					pos.x -= 10;
					if (pos.x < -407)
						pos.x = -406;
					Content.GetComponent<RectTransform>().anchoredPosition = pos;
				}
			}
			else if (Input.GetAxis("Mouse X") > 0)
			{
				if (pos.x <= 0)
				{
					pos.x += 10;
					if (pos.x >= 0)
						pos.x = 0;
					Content.GetComponent<RectTransform>().anchoredPosition = pos;
				}
			}
		}
		// pointerup stays true until the next pointerDown, so the glide continues over many frames
		// at 20 units each. A zero-length swipe (different == 0) moves nothing.
		if (pointerup)
		{
			// A swipe to the left shows the second page indicator and slides toward -406. For
			// example, -390 becomes -410 and is then set to -406.
			if (different < 0)
			{
				if (Content.GetComponent<RectTransform>().anchoredPosition.x > -406)
				{
					IndicatorSprite.GetComponent<Image>().sprite = indicator2;
					Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(Content.GetComponent<RectTransform>().anchoredPosition.x - 20, 0); if (Content.GetComponent<RectTransform>().anchoredPosition.x < -406)
					{
						Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(-406, 0);
					}
				}
			}
			else if (different > 0)
			{
				if (Content.GetComponent<RectTransform>().anchoredPosition.x <= 0)
				{
					IndicatorSprite.GetComponent<Image>().sprite = indicator1;
					Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(Content.GetComponent<RectTransform>().anchoredPosition.x + 20, 0); if (Content.GetComponent<RectTransform>().anchoredPosition.x > 0)
					{
						Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
					}
				}
			}
		}
		// Polled every frame, so a choice saved by SelectControlsLeftRight shows at once: child 1
		// under child 3 is shown for 0, child 2 for any other value.
		if (PlayerPrefs.GetInt("ControlSelectionLeftRight", 0) == 0)
		{
			ControlSettingLeftRight.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
			ControlSettingLeftRight.transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
		}
		else
		{
			ControlSettingLeftRight.transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
			ControlSettingLeftRight.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
		}
	}

	public void pointerDown()
	{
		x = Input.mousePosition.x;
		pointerup = false;
		pointerdown = true;
	}

	public void pointerUp()
	{
		different = Input.mousePosition.x - x;
		pointerdown = false;
		pointerup = true;
	}
	public void SetPlayObject(GameObject gameobject)
	{
		Soundmanager.instance.Button_Clickbutton();
		int width = Screen.width;
		int height = Screen.height;
		MainHomePanel.GetComponent<Animator>().Play("Playbutton");
		// Height over width. 1920x1080 gives 0.5625, so the first child is raised 20 and squeezed
		// to 0.85x0.75. 1536x1024 gives 1.5, which takes the second branch. A ratio of 1.6 or
		// more, or exactly 1.4, leaves the child unchanged.
		float Aspatioratio = (float)height / (float)width;
		gameobject.SetActive(true);
		if (Aspatioratio < 1.4)
		{
			gameobject.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 20, 0);
			gameobject.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale = new Vector3(.85f, .75f, 1);
		}
		else if (Aspatioratio > 1.4 && Aspatioratio < 1.6)
		{
			gameobject.transform.GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 20, 0);
			gameobject.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, .95f, 1);

		}
		else
		{

		}
	}

	public void Sound()
	{
		Soundmanager.instance.Button_Clickbutton();

		// The displayed sprite, not PlayerPrefs, decides the current state. Turning sound off
		// stores 0 and stops the background track; turning it on stores 1 and restarts it.
		if (SoundObject.GetComponent<Image>().sprite == soundOn)
		{
			PlayerPrefs.SetInt("Sound", 0);
			SoundObject.GetComponent<Image>().sprite = soundOff;
			Soundmanager.instance.BackgroundStop();
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 1);
			SoundObject.GetComponent<Image>().sprite = soundOn;
			Soundmanager.instance.BackgroundStart();
		}
	}
	public void SetCarObject(GameObject gameobject)
	{
		Soundmanager.instance.Button_Clickbutton();
		MainHomePanel.GetComponent<Animator>().Play("Playbutton");
		gameobject.SetActive(true);
	}

	public void SetSettingObject(GameObject gameobject)
	{
		// Closes the game mode panel first, so it is not left open under the settings panel.
		if (gameModepanel.active)
		{
			instance.SetFalseObject(gameModepanel);
		}
		Soundmanager.instance.Button_Clickbutton();
		gameobject.SetActive(true);
		gameobject.GetComponent<Animator>().Play("SettingPanelAnimation");
	}
	public void SetFalseObject(GameObject gameobject)
	{
		Soundmanager.instance.Button_Clickbutton();
		// Only these three panel names have any effect; any other object just plays the click
		// sound.
		if (gameobject.name == "Game_Mode_Panel" || gameobject.name == "Game_Car_Panel")
		{
			MainHomePanel.GetComponent<Animator>().Play("InnerPlayButton");
			gameobject.SetActive(false);
		}

		// The settings panel plays its exit clip, and wait deactivates it afterward so the clip
		// can finish.
		if (gameobject.name == "Game_Setting_Panel")
		{
			gameobject.GetComponent<Animator>().Play("SettingPanelAnimationout");
			StartCoroutine(wait(gameobject));
		}
	}


	IEnumerator wait(GameObject obj)
	{
		// This is scaled time, so the delay only elapses while timeScale is above zero.
		yield return new WaitForSeconds(.7f);
		obj.SetActive(false);
	}

	public void SetObject(GameObject gameobject)
	{
		Soundmanager.instance.Button_Clickbutton();
		gameobject.SetActive(true);
	}

	public void ClickControls(GameObject click)
	{
		Soundmanager.instance.Button_Clickbutton();
		// Same tint that Start uses to mark the selected control; UnClickControls restores white.
		click.GetComponent<Image>().color = new Color32(167, 134, 134, 255);
	}

	public void UnClickControls(GameObject unclick)
	{
		unclick.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
	}

	public void SelectControls(int select)
	{
		Soundmanager.instance.Button_Clickbutton();
		// CarController reads this value: 0 enables the steering wheel, and any other value
		// enables the alternative control.
		PlayerPrefs.SetInt("ControlSelection", select);
	}

	public void SelectControlsLeftRight(int select)
	{
		Soundmanager.instance.Button_Clickbutton();
		PlayerPrefs.SetInt("ControlSelectionLeftRight", select);
	}

	public void Loadlevel()
	{
		Soundmanager.instance.Button_Clickbutton();
		SceneManager.LoadScene("GamePlay");
	}

	public void RateGame()
	{
		Soundmanager.instance.Button_Clickbutton();
		// The store page is built from the app's own bundle identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void shareText()
	{
		Soundmanager.instance.Button_Clickbutton();
		string shareSubject = Application.productName;
		string shareMessage = "Download and Enjoy This Amazing Game \n https://play.google.com/store/apps/details?id=" + Application.identifier;

		// Builds an Android ACTION_SEND intent with plain-text subject and message, then starts it
		// from Unity's current activity. The Java classes it calls exist only in an Android
		// player.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
