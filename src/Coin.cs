/*
 * When a root tagged Player enters, the controller's money goes up by one and the coin hides.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag != "Player")
        {
            return;
        }
        GameController.gameController.money++;
        gameObject.SetActive(false);
    }
}
