/*
 * When the player enters this trigger, it calls MakeSound(0) on this object's SoundMaker and
 * passes this object's position to the scene's Monster through ReactOnGlass. Both references are
 * looked up once in Start.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class GlassTrigger : MonoBehaviour
{
    private SoundMaker _audio;
    private Monster monster;

    private void Start()
    {
        _audio = GetComponent<SoundMaker>();
        monster = Object.FindAnyObjectByType<Monster>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _audio.MakeSound(0);
            monster.ReactOnGlass(transform.position);
        }
        
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
        }
    }
}
