/*
 * Downloads a JSON list of promoted apps for a fixed package name and stores each entry's link
 * under Applink plus its index. It then downloads every thumbnail and writes it as a PNG file
 * named texture plus index under the persistent data path, also keeping each picture as a Sprite
 * in memory. Start launches APIcalling, which on success calls Processjson, which in turn starts
 * StoreImage. It uses the same file names and the same totalcount and Applink keys as ReadJson.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ShowOfflineAdd : MonoBehaviour
{
    private int i = 0;
    private int currentindex;
    private string url;
    #region Parse JSON
    private ParseJsonData PJD = new ParseJsonData();
    public class ParseJsonData //A Class to hold the parsed data from JSON
    {
        public string Status;
        public List<string> full_thumb_image = new List<string>();
        public List<string> Applink = new List<string>();
        public List<Sprite> FullImage = new List<Sprite>();

    }
    #endregion

    // Use this for initialization
    void Awake()
    {
        // The splash flag is set to 1 each time this object wakes.
        PlayerPrefs.SetInt("splash", 1);
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        print("add show"+Application.persistentDataPath);
        url = "http://ads.example/artwork_apps/api/AdvertiseNewApplications/15/"+ "com.finger.drive.car.racing.steering.road";
        i = PlayerPrefs.GetInt("App_ID", 0);

        StartCoroutine(APIcalling());


    }
    IEnumerator APIcalling()
    {
        print("add APIcalling");
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Processjson(www.text);
        }
    }
    #region Process JSON
    public void Processjson(string JsonString)
    {
        print("process data");
        JsonData jsonvale = JsonMapper.ToObject(JsonString);
        PJD.Status = jsonvale["status"].ToString();
        if (PJD.Status.Equals("1"))

        {

            // Unlike ReadJson, every entry keeps its own index, even one with an empty thumbnail,
            // so Applink n and texture n refer to the same entry.
            for (int i = 0; i < jsonvale["data"].Count; i++)
            {
                PlayerPrefs.SetString("Applink" + i, jsonvale["data"][i]["app_link"].ToString());
                string fullurl = jsonvale["data"][i]["full_thumb_image"].ToString();
                fullurl = fullurl.Replace(" ", "%20");
                PJD.full_thumb_image.Add(fullurl);
            }
            StartCoroutine(StoreImage(PJD.full_thumb_image));
        }



    }

    #endregion
    #region Store Image
    IEnumerator StoreImage(List<string> Urls)
    {
        print("in store img");
        for (int i = 0; i < Urls.Count; i++)
        {
            // An empty thumbnail URL leaves its index without a file.
            if (Urls[i] != string.Empty)
            {
                Texture2D spriteTexture = new Texture2D(800, 480);
                WWW www = new WWW(Urls[i]);
                yield return www;
                if (www.error != null)
                {
                    www.Dispose();
                    continue;
                }
                www.LoadImageIntoTexture(spriteTexture);
                www.Dispose();
                // Sprites are kept only for successful downloads, so their list positions need not
                // match file numbers.
                PJD.FullImage.Add(Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0, 0)));
                print("file path----> "+Application.persistentDataPath);

                string path = Application.persistentDataPath + "/texture"+i;

                File.WriteAllBytes(path, spriteTexture.EncodeToPNG());

                // totalcount becomes one past the highest index saved so far; for example, saving
                // index 4 raises 3 to 5.
                if (PlayerPrefs.GetInt("totalcount") < i + 1)
                {
                    PlayerPrefs.SetInt("totalcount", i + 1);
                }

            }

        }
        // showAdd is set to 1 after the loop, whether or not any picture was saved.
        PlayerPrefs.SetInt("showAdd", 1);
    }


    #endregion
    // Update is called once per frame
    void Update()
    {

    }
}
