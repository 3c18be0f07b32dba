/*
 * A speed item: by default it vanishes after 10 seconds and multiplies player speed by 1.5 for 6
 * seconds, and its sprite is loaded from Resources by name.
 */
using UnityEngine;

public class ItemSpeed : Item, Consumable
{
    public ItemSpeed(float dissappear = 10f, float power = 1.5f, float duration = 6f)
    {
        this.itemType = "speed";
        this.itemID = 1;
        this.description = "Speeds up the player";
        this.dissappearTime = dissappear;
        this.itemPower = power;
        this.effectDuration = duration;
        this.sprite = Resources.Load<Sprite>("PotionBlue");
    }
}
