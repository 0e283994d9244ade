/*
 * Tests rules that need no built level: Wandering.FindClosest, the battery count in Inventory, and
 * Monster.FindIndex. The assembly attribute turns off parallel runs for every test class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void FindClosestTakesTheNearestAndTheLowerOnATie()
    {
        // For a target of 6, the candidate 5 is 1 away while 9 is 3 away. For a target of 2, both
        // 4 and 0 are 2 away, and the lower value, 0, wins. An empty list throws.
        Assert.Equal(5f, Wandering.FindClosest(new List<float> { 0f, 5f, 9f }, 6f));
        Assert.Equal(0f, Wandering.FindClosest(new List<float> { 4f, 0f }, 2f));
        Assert.Throws<ArgumentException>(() => Wandering.FindClosest(new List<float>(), 1f));
    }

    [Fact]
    public void InventoryCountsOnlyTheExactBatteryIdAndClearEmptiesBoth()
    {
        Inventory.Clear();
        Inventory.Add("battery");
        Inventory.Add("Battery");
        Assert.Equal(1, Inventory.batteriesCount);
        Inventory.Clear();
        Assert.Empty(Inventory.items);
        Assert.Equal(0, Inventory.batteriesCount);
    }

    [Fact]
    public void FindIndexMatchesWithinATenthAndElseGivesMinusOne()
    {
        var monster = new GameObject("monster").AddComponent<Monster>();
        var points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(5, 1, 0) };
        // 5.05 is within 0.1 of the point at x 5, so its index 1 is returned. 5.2 is 0.2 off, so
        // the result is -1.
        Assert.Equal(1, monster.FindIndex(points, new Vector3(5.05f, 1, 0)));
        Assert.Equal(-1, monster.FindIndex(points, new Vector3(5.2f, 1, 0)));
    }
}
