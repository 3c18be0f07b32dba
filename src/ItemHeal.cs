/*
 * A healing item: by default it vanishes after 10 seconds, restores 20 health and has no duration,
 * and its sprite is loaded from Resources by name.
 */
using UnityEngine;

public class ItemHeal : Item, Consumable
{
    public ItemHeal(float dissappear = 10f, float power = 20f, float duration = 0f)
    {
        this.itemType = "heal";
        this.itemID = 0;
        this.description = "Heals the player";
        this.dissappearTime = dissappear;
        this.itemPower = power;
        this.effectDuration = duration;
        this.sprite = Resources.Load<Sprite>("PotionRed");
    }
}
