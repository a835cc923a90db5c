/*
 * Spawns the chosen car on one of two tracks, switching between them on each run through a stored
 * PlayerPrefs value. It then places the main camera and picks a random colour scheme for the
 * background and track sprites. Each frame it adds up the distance the car travels, for metre and
 * kilometre readouts.
 */
using System.Collections;
using UnityEngine;
public class Arena_TrackLoader : MonoBehaviour
{

    public GameObject[] trackList;
    public GameObject[] spawnPointList;
    public GameObject[] carList;
    public GameObject playerCar;

    public float unitConversion = 1.8f;

    public Color[] camColors;
    public Color[] pathColors;

    private Vector3 offset;
    private Camera cam;
    public static Arena_TrackLoader Instance { get; set; }
    public float cumulatedDistance = 0;

    public Vector3 lastPosition;
    int random;
    void Start()
    {
        Instance = this;
        // randomLevelLoad flips between 0 and 1 on every run, so tracks alternate rather than
        // being chosen at random. That index selects both the spawn point and the track, so both
        // arrays need at least two entries.
        random = PlayerPrefs.GetInt("randomLevelLoad", 0);
        if (random == 0)
        {
            PlayerPrefs.SetInt("randomLevelLoad", 1);
            random = 1;
        }
        else
        {
            PlayerPrefs.SetInt("randomLevelLoad", 0);
            random = 0;
        }
        print("random---->" + random);

        // The car prefab index comes from the stored Car preference, defaulting to 0, and must be
        // within carList.
        playerCar = Instantiate(carList[PlayerPrefs.GetInt("Car", 0)], spawnPointList[random].transform.position, spawnPointList[random].transform.rotation);
        playerCar.transform.rotation = Quaternion.Euler(0, 0, -90);
        if (random == 1)
        {
            playerCar.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        trackList[random].SetActive(true);
        cam = Camera.main;
        cam.transform.position = new Vector3(0f, 0f, -37f);

        offset = cam.transform.position - playerCar.transform.position;

        // Seeding lastPosition here means the first Update adds only real movement, not the
        // distance from the origin.
        lastPosition = playerCar.gameObject.transform.position;
        changeTrackColor();
        Car.Instance.flag = true;
    }
    IEnumerator wait_to_rotate()
    {
        playerCar.SetActive(false);
        yield return new WaitForSeconds(1f);
        playerCar.SetActive(true);
    }
    void Update()
    {

        if (playerCar)
        {
            // Summing per-frame steps measures the path driven, not the straight-line distance
            // from the spawn.
            cumulatedDistance += Vector3.Distance(playerCar.transform.position, lastPosition);
            lastPosition = playerCar.transform.position;
        }
    }

    public void changeTrackColor()
    {
        int camCount = camColors.Length;
        // With int bounds the max is excluded, giving 0 to camCount-1. pathColors is indexed the
        // same way, so it needs at least as many entries as camColors.
        int randomColorIndex = Random.Range(0, camCount);
        GameObject[] trackElements = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject[] topElements = GameObject.FindGameObjectsWithTag("toppart");
        Camera.main.backgroundColor = camColors[randomColorIndex];

        foreach (GameObject g in trackElements)
        {
            if (g.GetComponent<SpriteRenderer>())
            {
                g.GetComponent<SpriteRenderer>().color = pathColors[randomColorIndex];
            }
        }
        foreach (GameObject g in topElements)
        {
            if (g.GetComponent<SpriteRenderer>())
            {
                Color temp = pathColors[randomColorIndex];
                temp.a = 0.8f;
                g.GetComponent<SpriteRenderer>().color = temp;
            }
        }
    }
    public float GetDistanceInMetres()
    {
        // Example: 180 world units with unitConversion 1.8 gives 100 metres, or 0.1 km.
        return cumulatedDistance / unitConversion;
    }
    public float GetDistanceInKiloMetres()
    {
        return GetDistanceInMetres() / 1000;
    }
}
