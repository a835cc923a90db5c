using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfflineAdTests : GameTest
{
    const string Store = "https://play.google.com/store/apps/details?id=com.example.";

    [Fact]
    public void FirstStartStoresTheAdsAndTheNextShowsThemInTurn()
    {
        AdServer(up: true);
        StartGame();
        // Three more frames let the list and its pictures arrive; the first start stores two ads
        // but shows none.
        Frames(3);
        Assert.Equal(2, PlayerPrefs.GetInt("totalcount"));
        Assert.Equal(Store + "truck", PlayerPrefs.GetString("Applink1"));
        Assert.False(Find("OfflineAd").activeSelf);

        Restart();
        StartGame();
        var ad = Find("OfflineAd").GetComponent<Image>();
        Assert.True(ad.gameObject.activeSelf);
        Assert.Equal(File.ReadAllBytes(Application.persistentDataPath + "/texture0"), ad.sprite.texture.EncodeToPNG());
        var game = Get<GameManager>();
        // Closing moves App_ID on to 1, so download opens the second ad's link. Closing again
        // wraps back to 0 with two ads.
        game.clickCloseButton1();
        Assert.False(ad.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("App_ID"));
        game.ClickonDownloadButton1();
        Assert.Contains("Application.OpenURL: " + Store + "truck", output.ToString());
        game.clickCloseButton1();
        Assert.Equal(0, PlayerPrefs.GetInt("App_ID"));

        // Coming back to Home from a run does not show the ad again.
        game.SwitchScene();
        Frames(2);
        Get<InputSystem>().backtoHomeScene();
        Frames(3);
        Assert.False(Find("OfflineAd").activeSelf);
    }

    [Fact]
    public void APictureThatFailsToDownloadIsNotStoredAndTheNextStoredOneShows()
    {
        // The first start finds no server. Once it is up, a list is fed in directly: the picture
        // for "gone" fails, so no texture0 is written, and the next start shows texture1 with the
        // truck link.
        AdServer(up: false);
        StartGame();
        AdServer(up: true);
        ReadJson.Instance.Processjson("{\"status\": 1, \"data\": [" + App("gone") + ", " + App("truck") + "]}");
        Frames(3);
        Assert.False(File.Exists(Application.persistentDataPath + "/texture0"));

        Restart();
        AdServer(up: false);
        StartGame();
        Assert.Equal(File.ReadAllBytes(Application.persistentDataPath + "/texture1"), Find("OfflineAd").GetComponent<Image>().sprite.texture.EncodeToPNG());
        Get<GameManager>().ClickonDownloadButton1();
        Assert.Contains("Application.OpenURL: " + Store + "truck", output.ToString());
    }

    /// <summary>
    /// Doubled braces are literal braces in the interpolated string; each entry has a link, a
    /// package name and a picture URL.
    /// </summary>
    static string App(string name) =>
        $"{{\"app_link\": \"{Store}{name}\", \"package_name\": \"{name}\", \"full_thumb_image\": \"http://ads.example/artwork_apps/images/{name}.png\"}}";

    [Fact]
    public void WithTheServerDownNothingIsStoredAndNoAdShows()
    {
        AdServer(up: false);
        StartGame();
        Frames(3);
        Restart();
        StartGame();
        Assert.Equal(0, PlayerPrefs.GetInt("totalcount"));
        Assert.False(File.Exists(Application.persistentDataPath + "/texture0"));
        Assert.False(Find("OfflineAd").activeSelf);
        Assert.Equal("0", Find("Diamonds").GetComponent<Text>().text);
    }
}
