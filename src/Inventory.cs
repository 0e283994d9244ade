/*
 * Static item IDs and battery tally shared by every script. Add stores any ID and counts those
 * equal to "Battery", and Clear resets both.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static List<string> items = new List<string>();
    
    public static int batteriesCount = 0;

    public static void Add(string itemId)
    {
        items.Add(itemId);

        if (itemId == "Battery")
        {
            batteriesCount += 1;
        }
    }

    public static void Clear()
    {
        items.Clear();
        batteriesCount = 0;
    }
}
