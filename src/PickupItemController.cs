/*
 * Offers this item to the player. Entering the trigger makes it PlayerController's current item
 * and raises the interactable count, and leaving clears the current item and lowers the count.
 * PickUp reads itemId to decide the effect and passes it to Inventory.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PickupItemController : MonoBehaviour
{
    public string itemId;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().SetCurrentItem(this);
            
            FindObjectOfType<InteractionController>().RegisterEnter();
        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().SetCurrentItem(null);
            
            FindObjectOfType<InteractionController>().RegisterExit();
        }
    }
}
