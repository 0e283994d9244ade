/*
 * Serializable data tying a door object to a teleport point and a destination floor.
 */
using UnityEngine;

[System.Serializable]
public struct Door
{
    public int id;
    public GameObject doorObject;
    public Transform teleportPoint;
    public int floorTo;
}
