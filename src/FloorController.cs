/*
 * Shows every floor curtain except the one for the current floor.
 */
using UnityEngine;

public class FloorController : MonoBehaviour
{
    [SerializeField] private GameObject[] floorsСurtains;

    internal void UpdateFloors(int currentFloor)
    {
        for (int i = 0; i < floorsСurtains.Length; i++)
        {
            // Floors count from 1, so floor 2 hides index 1. A floor outside the array leaves all
            // curtains active.
            floorsСurtains[i].SetActive(i != currentFloor - 1);
        }
    }
}
