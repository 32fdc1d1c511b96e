/*
 * Shared by ball types: Attack sends ApplyDamage, which a target without it ignores, and pushes a
 * target that has a Rigidbody by (direction away from the ball + (0, lift, 0)) × force.
 */
using UnityEngine;

public abstract class BallBase : MonoBehaviour
{
    public bool isMapObject;
    public float damage = 10f;

    protected abstract BallType GetBallType();

    protected void Attack(GameObject target, float damage, float lift, float force)
    {
        target.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        Rigidbody body = target.GetComponent<Rigidbody>();
        if (body)
        {
            Vector3 away = (target.transform.position - transform.position).normalized;
            body.AddForce((away + new Vector3(0f, lift, 0f)) * force);
        }
    }
}
