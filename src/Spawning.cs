/*
 * Runs a relocation of about one second: hides the monster, teleports it after half a second,
 * plays the appear animation, then hands control back through Monster.OnSpawnFinished.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Monster))]
public class Spawning : MonoBehaviour
{
    public bool IsSpawning { get; private set; }
    private Animator _anim;
    private Monster _monster;

    private void Awake()
    {
        _anim = GetComponent<Animator>();
        _monster = GetComponent<Monster>();
    }
    
    public void StartSpawning(Vector3 spawnPos)
    {
        // Guards against overlapping sequences, since Monster may request a spawn from both its
        // state logic and its coroutines.
        if (IsSpawning) return;
        StartCoroutine(SpawnSequence(spawnPos));
    }

    IEnumerator SpawnSequence(Vector3 spawnPos)
    {
        IsSpawning = true;
        _monster.DisableMovements();
        _anim.SetBool("IsRunning", false);
        
        // Play of disappear animation
        _anim.SetTrigger("Spawn");

        // Wait for animation
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        
        // Teleport to spawn point
        _monster.TeleportTo(spawnPos);

        // Play of appear animation
        _anim.Play("Appearence");

        yield return new WaitForSeconds(0.5f);
        
        // Cleared before the callback because the Wander logic in Monster only lets Wandering move
        // while IsSpawning is false.
        IsSpawning = false;
        
        _monster.OnSpawnFinished();
    }
}
