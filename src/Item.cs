/*
 * Base data for items that can drop: subclass constructors fill the fields and the getters expose
 * them. type() returns the string that PlayerHealth.use switches on, getDissappearTime sets how
 * long an ItemDrop lasts, and power and duration feed healing or the speed multiplier.
 */
using UnityEngine;

public abstract class Item {
    protected string itemType;
    protected int itemID;
    protected float dissappearTime;
    protected string description;
    protected float itemPower;
    protected float effectDuration;
    protected Sprite sprite;
    public int getID()
    {
        return itemID;
    }

    public string getDescription()
    {
        return description;
    }

    public float getDissappearTime()
    {
        return dissappearTime;
    }

    public float getPower()
    {
        return itemPower;
    }

    public float getDuration()
    {
        return effectDuration;
    }

    public string type()
    {
        return itemType;
    }

    public Sprite getSprite()
    {
        return sprite;
    }
}
