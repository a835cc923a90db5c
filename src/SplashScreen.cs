/*
 * Shows the splash, swapping in a larger-screen sprite on devices whose diagonal exceeds 7.5
 * inches. It then records that the game came from the splash and loads the Home scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public UnityEngine.UI.Image image;
    public Sprite MiTab;
    private void Start()
    {
        if (DeviceDiagonalSizeInInches() > 7.5f)
        {
            image.GetComponent<UnityEngine.UI.Image>().sprite = MiTab;
        }

        PlayerPrefs.SetString("From", "Splash");
        SceneManager.LoadSceneAsync("Home");
    }
    public static float DeviceDiagonalSizeInInches()
    {
        // Screen.dpi is 0 where the device cannot tell it: no size, so the phone splash stays.
        if (Screen.dpi == 0)
        {
            return 0f;
        }
        // Pixels divided by dots per inch give inches; for example, 1920 by 1200 at 240 dpi is 8
        // by 5 inches, a diagonal of about 9.43, so MiTab is used.
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

      
        return diagonalInches;
    }
}
