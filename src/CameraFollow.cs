/*
 * Keeps the camera on the object tagged PlayerCar at z -37 by reapplying a fixed offset in
 * LateUpdate, after the car has moved that frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private GameObject playerCar;

    private Vector3 offset;

    private void Start()
    {
        playerCar = GameObject.FindGameObjectWithTag("PlayerCar");
        transform.position = new Vector3(playerCar.transform.position.x, playerCar.transform.position.y, -37f);

        offset = transform.position - playerCar.transform.position;
    }
    private void LateUpdate()
    {
        transform.position = playerCar.transform.position + offset;
    }
}
