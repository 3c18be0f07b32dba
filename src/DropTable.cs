using System.Collections.Generic;
using UnityEngine;

public abstract class DropTable {
    protected float dropChance; // Out of 100, percent chance item will be dropped when enemy is killed
    protected List<KeyValuePair<Item, float>> table; // Key values are item and weight, 
    /// <summary>
    /// Returns true when a drop should happen; a chance of 25 passes for rolls 0 to 24, 25 of 100.
    /// </summary>
    public bool rollTable()
    {
        // Reseeding from whole seconds gives the same roll for all kills within one second.
        Random.InitState((int) Time.time);
        int roll = Random.Range(0,100);
        if (dropChance > roll)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Weighted pick: weights 40 and 40 give cumulative bounds 40 and 80, rolls 0 to 39 pick the
    /// first, 40 to 79 the second.
    /// </summary>
    public Item rollItem()
    {
        Random.InitState((int) Time.time);
        int roll;
        List<float> ranges = new List<float>();
        float total = 0;
        foreach (KeyValuePair<Item, float> kvp in table)
        {
            ranges.Add(kvp.Value + total);
            total += kvp.Value;
        }
        roll = Random.Range(0, (int)total);
        for (int i = 0; i < ranges.Count; i++)
        {
            if (ranges[i] > roll)
            {
                return table[i].Key;
            }
        }
        // Reached only when the table is empty or weights sum below 1.
        return null;
    }
}
