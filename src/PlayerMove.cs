/*
 * Moves along its forward each Update by speed × deltaTime; StopTheWheels sets speed to zero.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public bool hasBall;
    public float speed = 8f;

    private void Update()
    {
        transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
    }

    public void StopTheWheels()
    {
        speed = 0f;
    }
}
