/*
 * Tests the Home scene: the car shop paid in diamonds, settings that survive a Restart, the sound
 * toggle, swipe paging between two pages, the Escape key closing panels, leaving for the eight
 * run, the rate and share output, the remove-ads purchase through the test store, and rewarded
 * video. Each test starts the game through StartGame. Checks read PlayerPrefs, UI state and the
 * captured console output, and colours are compared as strings.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    static readonly string Red = new Color(1, 0, 0).ToString(), White = Color.white.ToString();
    /// <summary>
    /// Color32 channels become fractions of 255 when cast, e.g. 167 gives about 0.655.
    /// </summary>
    static readonly string Tint = ((Color)new Color32(167, 134, 134, 255)).ToString();

    static string ColourOf(string name) => Find(name).GetComponent<Image>().color.ToString();
    static float ContentX => Find("Content").GetComponent<RectTransform>().anchoredPosition.x;

    [Fact]
    public void CarShopBuysWhatTheDiamondsCoverAndOtherwiseOpensTheCoinDialog()
    {
        StartGame();
        // With 150 diamonds, car 2 costs too much: the coin dialog opens and the saved car stays
        // 0. Car 1 leaves 50, so it costs 100, and selecting car 0 afterwards costs nothing.
        PlayerPrefs.SetInt("TotalDaimonds", 150);
        var game = Get<GameManager>();
        game.ShowCars();
        Assert.Equal(Red, ColourOf("CarButton0"));
        game.SelectCar(2);
        Assert.True(Find("CoinDialog").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Car"));
        game.SelectCar(1);
        // The diamond label is only refreshed on a later frame.
        Frames(1);
        Assert.Equal("50", Find("Diamonds").GetComponent<Text>().text);
        Assert.False(Find("Lock1").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Car"));
        Assert.Equal(Red, ColourOf("CarButton1"));
        Assert.Equal(White, ColourOf("CarButton0"));
        game.SelectCar(0);
        Assert.Equal(0, PlayerPrefs.GetInt("Car"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalDaimonds"));
    }

    [Fact]
    public void SettingsSaveTheControlsAndMarkTheChosenOnes()
    {
        StartGame();
        // Spin is tinted as the marked control on a fresh start.
        Assert.Equal(Tint, ColourOf("Spin"));
        var canvas = Get<CanvasManager>();
        canvas.SelectControls(0);
        Get<GameManager>().ControlSelection(1);
        // The chosen control button is scaled to 1.2 and the other stays at 1.
        Assert.Equal(1.2f, Find("DragControlButton").transform.localScale.x);
        Assert.Equal(1f, Find("SteeringControlButton").transform.localScale.x);
        canvas.SelectControlsLeftRight(1);
        Frames(1);
        Assert.True(Find("RightMarker").activeSelf);
        Assert.False(Find("LeftMarker").activeSelf);
        canvas.UnClickControls(Find("Spin"));
        canvas.ClickControls(Find("Tap"));
        Assert.Equal(White, ColourOf("Spin"));

        // Restart keeps the saved data, so Tap must still be marked and the drag choice kept.
        Restart();
        StartGame();
        Assert.Equal(Tint, ColourOf("Tap"));
        Assert.Equal(White, ColourOf("Spin"));
        Assert.Equal(1.2f, Find("DragControlButton").transform.localScale.x);
    }

    [Fact]
    public void SoundStartsOffAndTheToggleStartsAndStopsTheMusic()
    {
        StartGame();
        Assert.Equal("SoundOff", Find("SoundButton").GetComponent<Image>().sprite.name);
        var canvas = Get<CanvasManager>();
        // The first toggle plays no click, since sound was off when it was pressed. The second
        // plays the click, stops the music and saves 0. The -1 default separates a saved 0 from a
        // missing key.
        canvas.Sound();
        Assert.Equal("SoundOn", Find("SoundButton").GetComponent<Image>().sprite.name);
        Assert.True(Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("Play: ButtonClick", output.ToString());
        canvas.Sound();
        Assert.Contains("Play: ButtonClick", output.ToString());
        Assert.False(Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
    }

    [Fact]
    public void SwipingSlidesBetweenTheTwoPages()
    {
        StartGame();
        var canvas = Get<CanvasManager>();
        Input.mousePosition = new Vector3(600, 900);
        Frames(1);
        // A 200-pixel drag to the left moves the content only to -10 while held. On release it
        // settles at -406 within 30 frames, and a 300-pixel drag to the right brings it back to 0.
        canvas.pointerDown();
        Input.mousePosition = new Vector3(400, 900);
        Frames(1);
        Assert.Equal(-10f, ContentX);
        canvas.pointerUp();
        Frames(30);
        Assert.Equal(-406f, ContentX);
        Assert.Equal("PageTwo", Find("PageIndicator").GetComponent<Image>().sprite.name);
        canvas.pointerDown();
        Input.mousePosition = new Vector3(700, 900);
        Frames(1);
        canvas.pointerUp();
        Frames(30);
        Assert.Equal(0f, ContentX);
        Assert.Equal("PageOne", Find("PageIndicator").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PanelsOpenAndBackClosesTheTopOneBeforeOfferingToExit()
    {
        StartGame();
        var canvas = Get<CanvasManager>();
        GameObject mode = Find("Game_Mode_Panel"), settings = Find("Game_Setting_Panel");
        // On a 640 by 960 screen the mode box is drawn at 0.95 scale.
        Screen.width = 640;
        Screen.height = 960;
        canvas.SetPlayObject(mode);
        Assert.Equal(0.95f, Find("ModeBox").transform.localScale.y);
        Assert.Equal("Playbutton", Find("MainHomePanel").GetComponent<Animator>().state);
        canvas.SetSettingObject(settings);
        Assert.False(mode.activeSelf);
        // Escape with settings open keeps the panel up for 30 frames; it closes by frame 40.
        Input.PressKey(KeyCode.Escape);
        Frames(30);
        Assert.True(settings.activeSelf);
        Frames(10);
        Assert.False(settings.activeSelf);

        canvas.SetCarObject(Find("Game_Car_Panel"));
        canvas.SetObject(Find("CoinDialog"));
        // Each Escape closes the most recently opened panel first. Once all are closed, Escape
        // offers the exit dialog.
        foreach (string open in new[] { "CoinDialog", "Game_Car_Panel" })
        {
            Input.PressKey(KeyCode.Escape);
            Frames(1);
            Assert.False(Find(open).activeSelf);
        }
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(Find("ExitDialog").activeSelf);
        Get<GameManager>().Exit();
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void TheEightRunLeavesHomeAsItsSiblingsDo()
    {
        StartGame();
        // Leaving for the eight run clears watchVideoSuccess, shows the loader at once, and
        // reaches GamePlay two frames later with Home saved as the origin.
        PlayerPrefs.SetInt("watchVideoSuccess", 1);
        Get<GameManager>().loadEightScene();
        Assert.True(Find("Loader").activeSelf);
        Frames(2);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal("Home", PlayerPrefs.GetString("From"));
        Assert.Equal(0, PlayerPrefs.GetInt("watchVideoSuccess"));
        Assert.True(Find("ArenaMode").activeSelf);
    }

    [Fact]
    public void RateOpensTheStorePageAndShareSendsTheTextIntent()
    {
        StartGame();
        Get<CanvasManager>().RateGame();
        Get<CanvasManager>().shareText();
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.topdowndriving", output.ToString());
        Assert.Contains("putExtra(android.content.Intent.EXTRA_SUBJECT, Top-Down Driving)", output.ToString());
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, Download and Enjoy", output.ToString());
    }

    [Fact]
    public void RemoveAdsIsUnpaidUnlessTheStoreLetsItThroughAndThenStopsInterstitials()
    {
        StartGame();
        // The price was saved from the test store, which gives every product $0.99.
        Assert.Equal("$0.99", PlayerPrefs.GetString("price6"));
        // The store declines an unapproved purchase, and interstitials keep showing. After
        // approval, ads is set to 1 and no interstitial shows.
        Get<Purchaser>().BuyNonConsumable();
        Assert.Contains("OnPurchaseFailed", output.ToString());
        GoogleMobileAdsDemoScript1.Instance.ShowInterstitial();
        Assert.Contains("Interstitial ad shown", output.ToString());
        TestStore.ApproveNextPurchase();
        Get<Purchaser>().BuyNonConsumable();
        Assert.Equal(1, PlayerPrefs.GetInt("ads"));
        output.GetStringBuilder().Clear();
        GoogleMobileAdsDemoScript1.Instance.ShowInterstitial();
        Assert.DoesNotContain("Interstitial ad shown", output.ToString());
    }

    [Fact]
    public void RewardedVideoPaysDiamondsThatBuyACar()
    {
        AdServer(up: true);
        StartGame();
        var game = Get<GameManager>();
        // With the server up, one frame is enough for the reward. It pays exactly car 1's price of
        // 100, since the balance starts at 0 and is 0 again after the purchase.
        game.showVideoAdd();
        Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("watchVideoSuccess"));
        game.SelectCar(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Car"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalDaimonds"));
    }

    [Fact]
    public void RewardedVideoWithoutConnectionOpensTheDialogThatBackCloses()
    {
        AdServer(up: false);
        StartGame();
        Get<GameManager>().showVideoAdd();
        Frames(1);
        Assert.True(Find("NoInternetDialog").activeSelf);
        // Escape closes the no-internet dialog without going on to offer the exit dialog.
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(Find("NoInternetDialog").activeSelf);
        Assert.False(Find("ExitDialog").activeSelf);
    }
}
