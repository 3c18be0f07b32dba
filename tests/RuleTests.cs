/*
 * Checks a drop table's rules: chance 0 never drops, chance 100 always drops, and a zero-weight
 * item is never rolled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    class Table : DropTable
    {
        /// <summary>
        /// Builds a two-entry table, heal then speed, each with its own weight.
        /// </summary>
        public Table(float chance, float healWeight, float speedWeight)
        {
            dropChance = chance;
            table = new List<KeyValuePair<Item, float>> { new(new ItemHeal(), healWeight), new(new ItemSpeed(), speedWeight) };
        }
    }

    [Fact]
    public void DropChanceIsOutOf100AndAZeroWeightIsNeverPicked()
    {
        // Each pass sets a new Time.time, so all four assertions must hold at every value from 0
        // to 999.
        for (Time.time = 0; Time.time < 1000; Time.time++)
        {
            Assert.False(new Table(0, 1, 1).rollTable());
            Assert.True(new Table(100, 1, 1).rollTable());
            Assert.Equal("speed", new Table(0, 0, 1).rollItem().type());
            Assert.Equal("heal", new Table(0, 1, 0).rollItem().type());
        }
    }
}
