/*
 * Lets an empty battery spawn point answer an E press with the "nothing here" text. On entry it
 * counts as interactable only if the manager placed no battery at this transform this round.
 * Leaving always lowers the count and hides the text.
 */
using UnityEngine;

public class SpawnPointInteraction : MonoBehaviour
{
    private InteractionController _handUI;
    private ItemRespawnManager _manager;
    private bool _playerInside;

    void Start()
    {
        _handUI = FindObjectOfType<InteractionController>();
        _manager = FindObjectOfType<ItemRespawnManager>();
    }

    void Update()
    {
        if (_playerInside && Input.GetKeyDown(KeyCode.E))
        {
            _handUI.ShowNothingHereText();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // usedSpawnPoints holds the transforms that received a battery, so a point with a battery
        // stays silent here.
        if (other.CompareTag("Player") && !_manager.usedSpawnPoints.Contains(transform))
        {
            _playerInside = true;
            _handUI.RegisterEnter();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _playerInside = false;
            _handUI.RegisterExit();
            _handUI.HideNothingHereText();
        }
    }
}
