/*
 * Starts the hand flashlight's cooldown when an object with a Monster component stays in this
 * light's trigger and no cooldown is already running.
 */
using UnityEngine;

public class LightObjController : MonoBehaviour
{
    [SerializeField] private FlashlightController handFlashlight;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!handFlashlight.IsCooldown && other.gameObject.GetComponent<Monster>() != null)
        {
            handFlashlight.StartCooldown();
        }
    }
}
