/*
 * Drops on 25 percent of kills; the equal weights give cumulative bounds of 40 and 80, so rolls 0
 * to 39 pick heal and rolls 40 to 79 pick speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropTableGeneric : DropTable
{
    public DropTableGeneric()
    {
        dropChance = 25;
        table = new List<KeyValuePair<Item,float>>(){
            new KeyValuePair<Item, float>(new ItemHeal(), 40),
            new KeyValuePair<Item, float>(new ItemSpeed(), 40)
            };
    }
}
