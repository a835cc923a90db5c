using System.Collections;
using UnityEngine;

/// <summary>
/// The pedal-driven car of the arena modes. InputSystem sets Throttle, EBrake and steerInput1
/// (left is +1); it drives only once Arena_TrackLoader has placed it and set flag.
/// </summary>
public class Car : MonoBehaviour
{
    public static Car Instance { get; set; }
    public float Throttle;
    public float EBrake;
    public float steerInput1;
    public bool flag;
    public float topSpeed = 8f;
    public float acceleration = 4f;
    public float brakeForce = 10f;
    public float turnSpeed = 120f;
    public float continueSeconds = 5f;
    float speed;
    Rigidbody2D carRigidBody;

    void Awake()
    {
        Instance = this;
        carRigidBody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (!flag)
        {
            return;
        }
        speed = Mathf.MoveTowards(speed, Throttle * topSpeed, acceleration * Time.deltaTime);
        speed = Mathf.MoveTowards(speed, 0, EBrake * brakeForce * Time.deltaTime);
        transform.Rotate(0, 0, steerInput1 * turnSpeed * Time.deltaTime);
        carRigidBody.velocity = transform.up * speed;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (flag && collision.gameObject.tag == "Obstacle")
        {
            FindObjectOfType<InputSystem>().gameOverTXT.SetActive(true);
            Time.timeScale = 0;
            Soundmanager.instance.Car_crashbutton();
            // Started by name, so InputSystem.StopCoroutinetimer can stop it by name.
            StartCoroutine("StartTimer");
        }
    }

    /// <summary>
    /// The continue countdown. It waits in real time, as timeScale is 0 after the crash.
    /// </summary>
    IEnumerator StartTimer()
    {
        Soundmanager.instance.Clock_ticButton();
        yield return new WaitForSecondsRealtime(continueSeconds);
        Soundmanager.instance.Clock_ticButtonstop();
    }
}
