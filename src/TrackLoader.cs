using UnityEngine;
using UnityEngine.SceneManagement;

public class TrackLoader : MonoBehaviour
{

    public GameObject[] trackList;
    public GameObject[] spawnPointList;
    public GameObject[] carList;
    public GameObject playerCar;

    public static TrackLoader Instance { get; set; }
    public Color[] camColors; //array for background color of the camera
    public Color[] pathColors;

    private Vector3 offset;

    private Camera cam;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        //Load the track randomly. The spawn point and the track direction are linked, i.e. if the track is rotated so should the spawn point
        int randomTrackIndex = Random.Range(0, trackList.Length);
        int lastspwanpoint = PlayerPrefs.GetInt("LastSpwanPoint", 0);
        // The stored point's parity flips every run, so the driving direction alternates. Example:
        // last 0 (even) with track 1 gives 3 (turned); next run, track 2 gives 4.
        if (lastspwanpoint % 2 == 0)
        {
            if (randomTrackIndex == 0)
            {
                lastspwanpoint = 1;
            }
            else if (randomTrackIndex == 1)
            {
                lastspwanpoint = 3;
            }
            else if (randomTrackIndex == 2)
            {
                lastspwanpoint = 5;
            }
        }
        else
        {
            if (randomTrackIndex == 0)
            {
                lastspwanpoint = 0;
            }
            else if (randomTrackIndex == 1)
            {
                lastspwanpoint = 2;
            }
            else if (randomTrackIndex == 2)
            {
                lastspwanpoint = 4;
            }

        }
        PlayerPrefs.SetInt("LastSpwanPoint", lastspwanpoint);
        if (lastspwanpoint % 2 != 0)
        {
            // Odd points belong to the turned track, so the track is rotated to match.
            trackList[randomTrackIndex].transform.rotation = Quaternion.Euler(0, 0, 180);
        }

        //Spawn the car at its spawn point so that player can't start driving in the wrong direction
        playerCar = Instantiate(carList[PlayerPrefs.GetInt("Car")], spawnPointList[lastspwanpoint].transform.position,spawnPointList[lastspwanpoint].transform.rotation);
        //Activate the track
        trackList[randomTrackIndex].SetActive(true);
        cam = Camera.main;
        // Camera sits 7 units above the car at z = -37; the offset taken next keeps that framing.
        cam.transform.position = new Vector3(playerCar.transform.position.x,playerCar.transform.position.y+7,-37);
        offset = cam.transform.position - playerCar.transform.position;
        // Set here so the first Update adds no distance.
        lastPosition = playerCar.gameObject.transform.position;
        changeTrackColor();
    }

    // Update is called once per frame
    void Update()
    {
        // False once the car is destroyed, so following and distance stop.
        if (playerCar)
        {
            cam.transform.position = playerCar.transform.position+offset;
            cumulatedDistance += Vector3.Distance(playerCar.transform.position, lastPosition);
            lastPosition = playerCar.transform.position;
        }
       
     
    }

   public void changeTrackColor()
    {
        
        // pathColors must be at least as long as camColors, since both use the same index.
        int colorsCount = camColors.Length; //colorsCount is the length of the camColors array. It is = to the length of the pathcolors array
        int randomColorIndex = Random.Range(0, colorsCount);
        // Both tags must exist in the project, or the lookup throws.
        GameObject[] trackElements = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject[] topElements = GameObject.FindGameObjectsWithTag("toppart");
        Camera.main.backgroundColor = camColors[randomColorIndex]; //Pick a randomColorIndex appropriate color for the camera background
        
                
            foreach (GameObject trackElement in trackElements)
            {
                if (trackElement.GetComponent<SpriteRenderer>())
                {            
                        trackElement.GetComponent<SpriteRenderer>().color = pathColors[randomColorIndex];            
                }
            }
       
        
        foreach (GameObject topElement in topElements)
        { 
            if (topElement.GetComponent<SpriteRenderer>())
            {
                Color colorNow = pathColors[randomColorIndex];
                // Top parts use the path colour at 80% opacity.
                colorNow.a =0.8f;
                 topElement.GetComponent<SpriteRenderer>().color = colorNow;
            }
        }
    }
    #region calculatign distance
    public Vector3 lastPosition;
    public float cumulatedDistance;
    /// <summary>
    /// Scene units per metre. Example: 900 units is 500 m, 0.5 km.
    /// </summary>
    public float unitConversion = 1.8f;
    public float GetDistanceInMetres()
    {
        return (cumulatedDistance / unitConversion);
    }

    public float GetDistanceInKiloMetres()
    {
        return (GetDistanceInMetres() / 1000.0f);
    }
    #endregion
}
