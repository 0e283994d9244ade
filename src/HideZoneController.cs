/*
 * Registers itself as the player's current hiding spot on entry and clears it on exit.
 * PlayerController needs that reference before an E press can hide. Both events also update the
 * shared interactable count.
 */
using UnityEngine;

public class HideZoneController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            var player = other.GetComponent<PlayerController>();
            // A Player-tagged collider without PlayerController is not counted on entry.
            if (player == null) return;

            player.SetHideZone(this);
            
            FindObjectOfType<InteractionController>().RegisterEnter();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            var player = other.GetComponent<PlayerController>();
            if (player != null)
            {
                player.SetHideZone(null);
            }
            
            FindObjectOfType<InteractionController>().RegisterExit();
        }
    }
    
    
}
