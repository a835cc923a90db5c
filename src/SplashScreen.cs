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
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

      
        return diagonalInches;
    }
}
