using UnityEngine;

// A box that counts the damage it is handed.
public class Crate : MonoBehaviour
{
    public float damageTaken;

    private void ApplyDamage(float damage)
    {
        damageTaken += damage;
    }
}
