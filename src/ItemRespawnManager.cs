/*
 * Resets collectibles. It empties the Inventory, destroys objects tagged Pickup, spawns the
 * flashlight, places batteries at three distinct random spawn points and records those points in
 * usedSpawnPoints. It runs at Start and from PlayerController.Respawn. The static Instance also
 * drops a random blood decal where the player died.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemRespawnManager : MonoBehaviour
{
    public static ItemRespawnManager Instance;

    [Header("Prefabs")] 
    public GameObject flashlightPrefab;
    public GameObject batteryPrefab;
    
    [Header("Spawn Points")]
    public Transform flashlightSpawnPoint;
    public Transform[] batterySpawnPoints;
    
    [Header("Blood Decals")]
    public GameObject[] bloodPrefabs;
    public List<Transform> usedSpawnPoints = new List<Transform>();
    

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        RespawnAllItems();
    }

    public void RespawnAllItems()
    {
        Inventory.items.Clear();
        Inventory.batteriesCount = 0;
        
        // Colliders on all battery points are switched off first, and only points left without a
        // battery are switched back on below.
        foreach (var point in batterySpawnPoints)
        {
            var col = point.GetComponent<Collider2D>();
            if (col != null) col.enabled = false;

        }
        
        foreach (var drop in GameObject.FindGameObjectsWithTag("Pickup"))
        {
            Destroy(drop);
        }
        
        Instantiate(flashlightPrefab, flashlightSpawnPoint.position, Quaternion.identity);
        
        
        HashSet<int> usedSpawnIndices = new HashSet<int>();
        usedSpawnPoints.Clear();

        // Needs at least three battery points, or the loop never ends. With five points, draws
        // repeat until three distinct indices, such as 4, 0 and 2, are collected.
        while (usedSpawnIndices.Count < 3)
        {
            int index = Random.Range(0, batterySpawnPoints.Length);
            if (!usedSpawnIndices.Contains(index))
            {
                usedSpawnIndices.Add(index);
            }
        }

        foreach (int i in usedSpawnIndices)
        {
            Instantiate(batteryPrefab, batterySpawnPoints[i].position, Quaternion.identity);
            usedSpawnPoints.Add(batterySpawnPoints[i]);
        }
        
        for (int i = 0; i < batterySpawnPoints.Length; i++)
        {
            if (!usedSpawnPoints.Contains(batterySpawnPoints[i]))
            {
                var col = batterySpawnPoints[i].GetComponent<Collider2D>();
                if (col != null) col.enabled = true;
            }
        }
    }
    
    public void SpawnBlood(Vector3 position)
    {
        // With no decals assigned, nothing is spawned.
        if (bloodPrefabs.Length == 0)
        {
            return;
        }
        int randomIndex = Random.Range(0, bloodPrefabs.Length);
        Instantiate(bloodPrefabs[randomIndex], position, Quaternion.identity);
    }
}
