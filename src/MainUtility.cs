/*
 * Ramps a steering value while a button is held. steer sets steeringDown and starts a coroutine.
 * Each frame the coroutine moves steeringInput by Time.deltaTime toward +1 or -1 until
 * steerRelease clears the flag. getSteering reads the value, which keeps its last level after
 * release.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainUtility : MonoBehaviour {
    public GameObject gameOverTXT;
    /// <summary>
    /// The instance set by the last Awake wins.
    /// </summary>
    public static MainUtility Instance { get; set; }

    float steeringInput;
    bool steeringDown;

    public Color[] camColors;
    public Color[] pathColors;

    void Awake()
    {
        Instance = this;
    }

    public void Retry()
    {
        gameOverTXT.gameObject.SetActive(false);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        GoogleMobileAdsDemoScript1.Instance.ShowInterstitial();
    }
    #region Buttons
    public void steer(int input)
    {
        steeringDown = true;
        StartCoroutine(changeSteering(input));
    }

    public float getSteering()
    {
        return steeringInput;
    }

    IEnumerator changeSteering(int k)
    {
        while (steeringDown)
        {
            // Input 1 raises the value, and any other input lowers it.
            if (k == 1)
            {
                // The limit is checked before adding, so the value can overshoot. For example,
                // 0.99 plus a 0.02 frame gives 1.01.
                if (steeringInput <= 1)
                {
                    steeringInput += Time.deltaTime;
                }
            }
            else
            {

                if (steeringInput >= -1)
                {
                    steeringInput -= Time.deltaTime;
                }
            }
            yield return null;
        }
    }
    public void steerRelease()
    {
        // The coroutine exits on its next frame check.
        steeringDown = false;
    }
    #endregion
}
