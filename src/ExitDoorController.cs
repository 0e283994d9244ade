/*
 * Gates the level exit on collected batteries. While the player is inside the trigger, an E press
 * compares the static Inventory.batteriesCount with requiredBatteriesCount. Too few shows a
 * message with the current tally. Enough shows the closing panels, hides the exit door UI and
 * freezes the player. Leaving the trigger hides the message object and lowers the shared
 * interaction count.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class ExitDoorController : MonoBehaviour
{
    [SerializeField] private int requiredBatteriesCount = 3;
    [SerializeField] private GameObject exitDoorUIText;
    [SerializeField] private GameObject exitDoorUI;
    [SerializeField] private UnityEngine.UI.Text exitDoorText;
    [SerializeField] private GameObject prankUITetx;
    [SerializeField] private GameObject backPanel;
    
    private bool _playerInside = false;

    private void Update()
    {
        if (_playerInside && Input.GetKeyDown(KeyCode.E))
        {
            TryOpenDoor();
        }
    }
    
    private void TryOpenDoor()
    {
        int count = Inventory.batteriesCount;
        
        // With the default of 3 and two batteries collected, the text reads "You have 2/3." and
        // the method returns before anything else changes.
        if (count < requiredBatteriesCount)
        {
            Debug.Log($"Need {requiredBatteriesCount} batteries to open the door");
            exitDoorUIText.SetActive(true);
            ShowMessage($"Need {requiredBatteriesCount} batteries to open the door. You have {count}/{requiredBatteriesCount}.");
            return;
        }
        
        Debug.Log("Door opened! Final message here");
        
        prankUITetx.SetActive(true);
        backPanel.SetActive(true);
        exitDoorUI.SetActive(false);

        // Disabling PlayerController stops its Update from reading input. Zeroing velocity and
        // turning off simulation keeps the body from moving while the panels are up.
        PlayerController player = FindObjectOfType<PlayerController>();
        player.enabled = false;
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        rb.velocity = Vector2.zero;
        rb.simulated = false;
    }
    
    private void ShowMessage(string msg)
    {
        exitDoorText.text = msg;
        exitDoorText.gameObject.SetActive(true);
    }

    private void HideMessage()
    {
        exitDoorUIText.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // This flag is the only thing that lets Update respond to E.
            _playerInside = true;
            
            FindObjectOfType<InteractionController>().RegisterEnter();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _playerInside = false;
            
            FindObjectOfType<InteractionController>().RegisterExit();
            
            HideMessage();
        }
    }
    
}
