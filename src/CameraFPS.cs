/*
 * Copies the target's position every Update; Dead clears the target, so the camera stays where it
 * was.
 */
using UnityEngine;

public class CameraFPS : MonoBehaviour
{
    public Transform target;
    public Transform hands;

    private void Update()
    {
        if (target)
        {
            transform.position = target.position;
        }
    }

    public void Dead()
    {
        target = null;
    }
}
