/*
 * Moves the player between floors through numbered doors. DoorTrigger arms it with a door ID and
 * the player on entry and disarms it on exit. An E press then finds the first entry in doorData
 * with that id, places the player above its teleportPoint, and updates the player's currentFloor
 * and the curtains.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeleportController : MonoBehaviour
{

    [SerializeField] private List<Door> doorData;

    private bool _canTeleport = false;
    private int _currentDoorId = -1;
    private GameObject _player;

    private void Update()
    {
        if (_canTeleport && Input.GetKeyDown(KeyCode.E))
        {
            TeleportToCurrentDoor();
        }
    }

    public void SetTeleportState(bool state, int doorId, GameObject player)
    {
        _canTeleport = state;

        if (state)
        {
            _currentDoorId = doorId;
            _player = player;
        }
        else
        {
            // -1 marks that no door is armed.
            _currentDoorId = -1;
            _player = null;
        }
    }

    private void TeleportToCurrentDoor()
    {
        foreach (var door in doorData)
        {
            if (door.id == _currentDoorId)
            {
                // The 1-unit Y offset means a teleport point at (4, 0, 0) puts the player at (4,
                // 1, 0).
                _player.transform.position = door.teleportPoint.position + new Vector3(0, 1, 0);
                _player.GetComponent<PlayerController>().currentFloor = door.floorTo;
                FindObjectOfType<FloorController>().UpdateFloors(door.floorTo);
                return;
            }
        }

        Debug.LogWarning("Door with ID " + _currentDoorId + " not found!");
    }
}
