/*
 * Plays the game's background music and sound effects from five AudioSources on child objects,
 * gated by the Sound pref, where 1 means on and the default 0 means off. One object persists
 * across scenes and is reached through the static instance. The play methods check the pref on
 * every call, while the stop methods stop regardless of it.
 */
using UnityEngine;

public class Soundmanager : MonoBehaviour 
{
    AudioSource Background;
    AudioSource Button_Click;
    AudioSource Car_crash;
    AudioSource Coin_collect;

    AudioSource Clock_tic;
    public static Soundmanager instance { get; set; }
    public void Awake()
    {
        // A copy made after the first object has run Start destroys itself, since instance is set
        // in Start and not here.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
    }

    void Start () 
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Children must be ordered background, click, crash, coin, clock; a child without an
        // AudioSource leaves a null field, and playing it throws.
        Background = transform.GetChild(0).GetComponent<AudioSource>();
        Button_Click = transform.GetChild(1).GetComponent<AudioSource>();
        Car_crash = transform.GetChild(2).GetComponent<AudioSource>();
        Coin_collect = transform.GetChild(3).GetComponent<AudioSource>();

        Clock_tic = transform.GetChild(4).GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("Sound", 0) == 1) 
        {
			
            Background.Play ();
        }
	}

    public void BackgroundStart()
    {
        if (PlayerPrefs.GetInt ("Sound", 0) == 1)
        {

            Background.Play();
        }
    }

    public void BackgroundStop()
    {
        Background.Stop ();
    }

    public void Button_Clickbutton()
    {
        if (PlayerPrefs.GetInt ("Sound", 0) == 1) {
            Button_Click.Play ();
        }
    }

    public void Car_crashbutton()
    {
        if (PlayerPrefs.GetInt ("Sound", 0) == 1) {
            Car_crash.Play ();
        }
    }

    public void Coin_collectbutton()
    {
        if (PlayerPrefs.GetInt ("Sound", 0) == 1) {
            Coin_collect.Play ();
        }
    }
    public void Clock_ticButton()
    {
        if (PlayerPrefs.GetInt ("Sound", 0) == 1) {
            Clock_tic.Play ();

        }
    }

    public void Clock_ticButtonstop()
    {
        Clock_tic.Stop ();
    }
}
