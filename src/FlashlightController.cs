/*
 * Toggles the hand light with F once Inventory holds "Flashlight". Other scripts can force a
 * five-second cooldown through StartCooldown, which turns the light off. UpdateTimer counts the
 * cooldown down each frame before input is read, and input is ignored until it ends.
 */
using UnityEngine;

public class FlashlightController : MonoBehaviour
{
    private GameObject _lightObject;
    private bool _isOn = false;
    private bool _isCooldown = false;
    private float _timer = 0;
    private float _cooldownTime = 5f;

    public bool IsCooldown { get => _isCooldown; }

    private void Start()
    {
        _lightObject = transform.Find("Light").gameObject;
        _lightObject.SetActive(false);
    }

    private void Update()
    {
        UpdateTimer();

        if (_isCooldown) return;

        bool hasFlashlight = Inventory.items.Contains("Flashlight");

        // The single & evaluates both operands, and both must be true to toggle.
        if (Input.GetKeyDown(KeyCode.F) & hasFlashlight)
        {
            _isOn = !_isOn;
            _lightObject.SetActive(_isOn);
        }
    }

    public void StartCooldown()
    {
        if(_isCooldown) return;
        FlashlightCooldown();
    }

    private void UpdateTimer()
    {
        if (_isCooldown)
        {
            _timer += Time.deltaTime;
        }
        
        // _timer only grows during cooldown, so this fires after 5 seconds, about 300 frames at 60
        // fps, and then clears both the flag and the timer.
        if (_timer >= _cooldownTime)
        {
            _isCooldown = false;
            _timer = 0f;
        }
    }
    
    private void FlashlightCooldown()
    {
        _isOn = false;
        _lightObject.SetActive(false);
        _isCooldown = true;
    }
}
