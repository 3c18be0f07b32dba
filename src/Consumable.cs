/// <summary>
/// Marks an item that is used up when picked up; nothing calls a member of it.
/// </summary>
public interface Consumable
{
}
