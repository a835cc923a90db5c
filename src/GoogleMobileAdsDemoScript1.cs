using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's ad manager, one object kept across scenes: interstitials between runs and the
/// rewarded video that pays diamonds on Home and a continue in GamePlay.
/// </summary>
public class GoogleMobileAdsDemoScript1 : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript1 Instance;
    public int rewardDiamonds = 100;
    InterstitialAd interstitial;
    RewardedAd rewardedAd;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        RequestInterstitial();
        RequestRewardedAd();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestRewardedAd()
    {
        rewardedAd = new RewardedAd("YOUR_REWARDED_AD_UNIT_ID");
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shows nothing once the remove-ads purchase went through ("ads" is 1, written by Purchaser).
    /// </summary>
    public void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt("ads", 0) != 1 && interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Checks the connection against the game's own ad address, then shows the rewarded video or
    /// the scene's no-internet dialog.
    /// </summary>
    public IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("http://ads.example/artwork_apps/api/AdvertiseNewApplications/15/" + Application.identifier);
        yield return www;
        if (www.error != null)
        {
            if (SceneManager.GetActiveScene().name == "Home")
            {
                FindObjectOfType<GameManager>().nointernetdailog.SetActive(true);
            }
            else
            {
                FindObjectOfType<InputSystem>().no_connection_dailog.SetActive(true);
            }
        }
        else if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }

    void HandleUserEarnedReward(object sender, Reward args)
    {
        PlayerPrefs.SetInt("watchVideoSuccess", 1);
        if (SceneManager.GetActiveScene().name == "Home")
        {
            PlayerPrefs.SetInt("TotalDaimonds", PlayerPrefs.GetInt("TotalDaimonds", 0) + rewardDiamonds);
        }
        else
        {
            // The run continues.
            FindObjectOfType<InputSystem>().gameOverTXT.SetActive(false);
            Time.timeScale = 1;
        }
        RequestRewardedAd();
    }
}
