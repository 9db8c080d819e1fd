/// <summary>
/// Enums that start at 1; GeneralDB compares Rarity's number with the effect sheet's rarity column.
/// </summary>
public class Item {
    public enum Rarity { Poor = 1, Normal, Good, Great, Legend, }
    public enum Kind { Weapon = 1, Shield, Helm, Armor, Boots, Accessory, Unknown, }
}
