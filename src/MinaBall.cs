/*
 * An active mine explodes on its first collision with anything outside the player's hierarchy. It
 * spawns the explosion effect, calls Attack on each nearby collider not under the player and
 * destroys itself. Map copies ignore collisions and hide their flame.
 */
using UnityEngine;

public class MinaBall : BallBase
{
    public GameObject explosion;
    /// <summary>
    /// Makes sure the explosion happens at most once per mine.
    /// </summary>
    protected bool _blowOnce;
    public GameObject flame;
    public float explosionRadius = 10f;
    public float damageForce = 10f;

    private void Start()
    {
        if (isMapObject)
        {
            flame.SetActive(false);
        }
    }

    protected override BallType GetBallType()
    {
        return BallType.MINA;
    }

    private void Update()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        if (isMapObject)
        {
            return;
        }
        if (_blowOnce)
        {
            return;
        }
        // A hit on the player is ignored and leaves the single explosion for a later hit.
        if (col.transform.root.tag == "Player")
        {
            return;
        }
        _blowOnce = true;
        if (explosion)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
        }
        // Attack is called once per collider, so an object with several colliders in range
        // receives several calls.
        Collider[] hits = Physics.OverlapSphere(transform.position, explosionRadius);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.root.tag == "Player")
            {
                continue;
            }
            Attack(hits[i].gameObject, damage, 2f, damageForce);
        }
        Destroy(gameObject);
    }
}
