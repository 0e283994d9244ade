/*
 * Arms the TeleportController with this doorId and the player object while the player is in the
 * trigger, and disarms it when the player leaves. Both events also raise or lower the
 * InteractionController's count of nearby interactables.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class DoorTrigger : MonoBehaviour
{
    public int doorId;
    [SerializeField] private TeleportController teleportController;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            teleportController.SetTeleportState(true, doorId, other.gameObject);
            FindObjectOfType<InteractionController>().RegisterEnter();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            teleportController.SetTeleportState(false, doorId, other.gameObject);
            FindObjectOfType<InteractionController>().RegisterExit();
        }
    }
}
