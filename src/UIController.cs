/*
 * Shows collected batteries by brightening icons in order. All icons start at alpha 0.3.
 * AddBattery lights the next one, and RemoveBattery dims them all and resets the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    [SerializeField] private Image[] batteryIcons;
    private int _batteryCount = 0;

    void Start()
    {
        foreach (var icon in batteryIcons)
        {
            var color = icon.color;
            color.a = 0.3f;
            icon.color = color;
        }
    }
    
    public void AddBattery()
    {
        // Batteries beyond the icon count are ignored, so a fourth battery with three icons
        // changes nothing.
        if (_batteryCount < batteryIcons.Length)
        {
            var icon = batteryIcons[_batteryCount];
            var color = icon.color;
            color.a = 1f;
            icon.color = color;
            _batteryCount++;
        }
    }

    public void RemoveBattery()
    {
        if (_batteryCount > 0)
        {
            _batteryCount = 0;
            
            foreach (var icon in batteryIcons)
            {
                var color = icon.color;
                color.a = 0.3f;
                icon.color = color;
            }
        }
    }
}
