/*
 * Checks that a phone-sized screen reaches Home from Splash with Splash saved as the origin and
 * OneSignal initialised, and that a tablet-sized screen shows the Phone splash first and the MiTab
 * one a frame later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void PhoneReachesHomeFromSplashAndTabletShowsTheTabletSplash()
    {
        StartGame();
        Assert.Equal("Splash", PlayerPrefs.GetString("From"));
        Assert.Contains("OneSignal initialised", output.ToString());

        Restart();
        Screen.width = 1536;
        Screen.height = 2048;
        Screen.dpi = 240;
        SceneManager.LoadScene("Splash");
        Frames(1);
        var splash = Find("SplashImage").GetComponent<Image>();
        Assert.Equal("Phone", splash.sprite.name);
        Frames(1);
        Assert.Equal("MiTab", splash.sprite.name);
    }
}
