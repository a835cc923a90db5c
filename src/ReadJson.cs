/*
 * Fetches a JSON list of promoted apps, saves each kept app's link and package name to
 * PlayerPrefs, then downloads each thumbnail and writes it as a JPG file under the persistent data
 * path so ads can be shown offline. Start builds the request address and starts APIcalling. On
 * success, APIcalling hands the text to Processjson, which starts StoreImage. ShowOfflineAds later
 * reads the picture index from the App_ID pref and displays the matching file. The files texture0,
 * texture1 and so on, together with the totalcount and App_ID prefs, are the state it shares
 * through storage.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ReadJson : MonoBehaviour
{
    /// <summary>
    /// Index of the picture to show, loaded from App_ID in Start and again in ShowOfflineAds.
    /// </summary>
    private int i = 0;
    private int currentindex;
    private string url;
    #region Parse JSON
    /// <summary>
    /// Holds the parsed status and the thumbnail URLs, in the same order as their saved files are
    /// numbered.
    /// </summary>
    private ParseJsonData PJD = new ParseJsonData();
    public class ParseJsonData //A Class to hold the parsed data from JSON
    {
        public string Status;
        public List<string> full_thumb_image = new List<string>();
    }
    #endregion
    Image adImage;
    public static ReadJson Instance;
    /// <summary>
    /// Keeps one instance: a copy created while Instance is already set destroys its own object.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            //Here we save our singleton instance
            Instance = this;
        }
    }
    void Start()
    {
        // Keeps this object alive across scene loads, so the static Instance stays usable after a
        // scene change.
        DontDestroyOnLoad(gameObject);
        url = "http://ads.example/artwork_apps/api/AdvertiseNewApplications/15/" + Application.identifier;
        i = PlayerPrefs.GetInt("App_ID", 0);
        StartCoroutine(APIcalling());


    }
    /// <summary>
    /// Calling API
    /// </summary>
    /// <returns></returns>
    public IEnumerator APIcalling()
    {
        WWW www = new WWW(url);
        yield return www;
        // On any request error nothing is parsed and no prefs or files change.
        if (www.error == null)
        {
            print("APIcalling--------------------------------------");
            Processjson(www.text); //API Calling Success and then Process JSon
        }
    }
    #region Process JSON

    public void Processjson(string JsonString)
    {
        JsonData jsonvale = JsonMapper.ToObject(JsonString);
        PJD.Status = jsonvale["status"].ToString();

        int x = 0;
        print("Processjson--------------------------------------" + PJD.Status);
        // int.Parse throws if status is not a whole number, and then no entries are processed.
        PlayerPrefs.SetInt("OfflineAdStatus", int.Parse(jsonvale["status"].ToString()));
        if (PJD.Status.Equals("1"))

        {
            // Entries with an empty thumbnail are skipped. x counts only kept entries, so the
            // Applink and AppPkgName keys share their numbering with thumbnail list positions and
            // texture file names. For example, entries with a thumbnail, none, then a thumbnail
            // are saved as 0 and 1.
            for (int i = 0; i < jsonvale["data"].Count; i++)
            {


                if (!jsonvale["data"][i]["full_thumb_image"].ToString().Equals(string.Empty))

                {

                    PlayerPrefs.SetString("Applink" + x, jsonvale["data"][i]["app_link"].ToString());

                    PlayerPrefs.SetString("AppPkgName" + x, jsonvale["data"][i]["package_name"].ToString());
                    string fullurl = jsonvale["data"][i]["full_thumb_image"].ToString();

                    // Spaces are escaped so the address can be requested.
                    fullurl = fullurl.Replace(" ", "%20");
                    PJD.full_thumb_image.Add(fullurl);
                    x++;
                }
            }
            print("Processjson data--------------------------------------" + PJD.full_thumb_image.Count);
            // Downloads start only after every entry is read, so the list passed in is complete.
            StartCoroutine(StoreImage(PJD.full_thumb_image));

        }
    }
    #endregion
    #region Store Image
    /// <summary>
    /// Downloads one image at a time, and each file is named by its list position, so the n-th kept
    /// entry's picture is texture n.
    /// </summary>
    public IEnumerator StoreImage(List<string> Urls)
    {

        for (int i = 0; i < Urls.Count; i++)
        {
            if (!Urls[i].Equals(string.Empty) )
            {
                print("IEnumerator StoreImage--------------------------------------"+i +"    "+Urls[i]);
                Texture2D spriteTexture = new Texture2D(800, 480);
                WWW www = new WWW(Urls[i]);



                yield return www;
                // A failed download is skipped: its file is not written and totalcount is not
                // raised for it.
                if (www.error != null)
                {
                    www.Dispose();
                    continue;
                }
                // Decodes the image into the texture, replacing the 800x480 size it was created
                // with.
                www.LoadImageIntoTexture(spriteTexture);
                www.Dispose();
                string path = Application.persistentDataPath + "/texture" + i;
                // One past the highest stored picture: App_ID wraps there, and a failed download
                // leaves its slot empty.
                if (PlayerPrefs.GetInt("totalcount") < i + 1)
                {
                    PlayerPrefs.SetInt("totalcount", i + 1);
                }
                // Saved as JPG bytes, which ShowOfflineAds reads back with LoadImage.
                File.WriteAllBytes(path, spriteTexture.EncodeToJPG());
            }
        }
        print("totalcount--------------------------------------" + PlayerPrefs.GetInt("totalcount"));
        // HaveAd is set once the loop ends, even if every download failed.
        PlayerPrefs.SetString("HaveAd", "1");
    }
    #endregion

    #region Show OffLineAds
    /// <summary>
    /// Shows the picture at App_ID in the given Image; if that file is missing, it hides the Image
    /// and moves on to the next picture.
    /// </summary>
    public void ShowOfflineAds(Image OfflineadImg)
    {
        adImage = OfflineadImg;
        i = PlayerPrefs.GetInt("App_ID", 0);
        Texture2D texture = new Texture2D(1, 1);
        print("ShowOfflineAds--------------------------------------" + i);
        if (!File.Exists(Application.persistentDataPath + "/texture" + i))
        {

            // Advances one and wraps to 0 at totalcount. For example, with totalcount 3 and
            // picture 2 missing, i becomes 3, wraps to 0, is saved, and the method calls itself to
            // try picture 0.
            i = i + 1;
            if (i == PlayerPrefs.GetInt("totalcount", 0))
            {
                i = 0;

            }
            // Saved, so the next call looks at the next picture and Download opens its link.
            PlayerPrefs.SetInt("App_ID", i);
            adImage.gameObject.SetActive(false);

            ShowOfflineAds(adImage);

        }
        else
        {


            // LoadImage resizes the 1x1 texture to the stored image, and the sprite covers all of
            // it with its pivot at the bottom-left.
            texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/texture" + i));
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            adImage.sprite = sprite;
            adImage.gameObject.SetActive(true);

        }
    }
    #endregion

}
