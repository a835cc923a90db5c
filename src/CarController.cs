/*
 * Drives the car in the gameplay scene. The steering input comes from a SteeringWheel when
 * ControlSelection is 0, or from MainUtility otherwise. Each frame the car eases its rotation
 * toward a target angle and moves at a fixed speed along its facing. Hitting an Obstacle shows the
 * game-over text and freezes time. Triggers tagged downpart or uperpart change the sprite order of
 * their parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class CarController : MonoBehaviour
{
    Rigidbody2D carRigidBody;
    SteeringWheel steeringWheel;
    Quaternion rot;
    public int maxSteeringAngle;
    public int carSpeed;
    public GameObject[] Controls;
    public Text gameOverTXT;
    void Start()
    {
        carRigidBody = GetComponent<Rigidbody2D>();
        if (PlayerPrefs.GetInt("ControlSelection", 0) == 0)
        {
            Controls[0].SetActive(true);
            Controls[1].SetActive(false);
            // Only this branch assigns steeringWheel; left null, it makes Update fall back to
            // MainUtility.
            steeringWheel = FindObjectOfType<SteeringWheel>();
        }

        else
        {
            Controls[1].SetActive(true);
            Controls[0].SetActive(false);
        }
    }
    void Update()
    {
        if (steeringWheel)
        {
            // The wheel value is scaled by maxSteeringAngle and negated, so a positive input turns
            // clockwise. Example: 0.5 with a maximum of 40 targets -20 degrees.
            rot = Quaternion.Euler(transform.rotation.x, transform.rotation.y, -steeringWheel.GetClampedValue() * maxSteeringAngle);
        }

        else
        {
            rot = Quaternion.Euler(transform.rotation.x, transform.rotation.y, -maxSteeringAngle * MainUtility.Instance.getSteering());
        }
        // Lerp by 5*deltaTime; at 60 fps this closes about 8% of the remaining gap each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, rot, 5 * Time.deltaTime);
        // Velocity is overwritten every frame, so collisions cannot change the car's speed.
        carRigidBody.velocity = transform.up * carSpeed;
    }

    void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.tag == "Obstacle")
		{
			gameOverTXT.gameObject.SetActive(true);
			Soundmanager.instance.Car_crashbutton();
			// A timeScale of 0 stops the physics and scaled-time updates until a scene resets it.
			Time.timeScale = 0;
		}
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "downpart")
        {
            // Sorting order 2 for downpart and 0 for uperpart changes which way the parent sprite
            // overlaps the car.
            collision.gameObject.transform.parent.GetComponent<SpriteRenderer>().sortingOrder = 2;
            collision.gameObject.transform.parent.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
        else if (collision.gameObject.tag == "uperpart")
        {
            collision.gameObject.transform.parent.GetComponent<SpriteRenderer>().sortingOrder = 0;
            collision.gameObject.transform.parent.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "downpart")
        {
		}

        else if (collision.gameObject.tag == "uperpart")
        {

		}
   }
}
