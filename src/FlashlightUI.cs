/*
 * Polls the flashlight's IsCooldown each frame and shows the off sprite during cooldown and the on
 * sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashlightUI : MonoBehaviour
{
    [SerializeField] private FlashlightController flashlight;
    [SerializeField] private Image flashlightUI;
    [SerializeField] private Sprite on;
    [SerializeField] private Sprite off;

    private void Update()
    {
        if (!flashlight) return;

        // The comparison with the current sprite limits assignment to frames where the state
        // changed.
        if (flashlight.IsCooldown && flashlightUI.sprite != off)
        {
            flashlightUI.sprite = off;
        } 
        else if (!flashlight.IsCooldown && flashlightUI.sprite != on)
        {
            flashlightUI.sprite = on;
        }
    }
}
