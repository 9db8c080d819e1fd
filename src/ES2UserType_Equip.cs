/*
 * Saves an Equip as a fixed run of seven values and rebuilds it on load. The effect is resolved
 * back to an object through GameManager, and the item then recomputes its derived state. No field
 * names are stored, so Read must mirror Write's order exactly.
 */
using UnityEngine;

public class ES2UserType_Equip : ES2Type
{
    public ES2UserType_Equip() : base(typeof(Equip)) { }

    public override void Write(object obj, ES2Writer writer)
    {
        Equip e = (Equip)obj;
        
        writer.Write(e.ID);
        writer.Write(e.Enhance);
        // A null effect is written as ID 0, and on load that 0 is passed to FindEffectById like
        // any other ID.
        writer.Write(e.effect == null ? 0 : e.effect.ID);
        writer.Write((int)e.equippedBody);
        writer.Write(e.equippedPlayerId);
        writer.Write<Item.Rarity>(e.rarity);
        writer.Write(e.favorite);
    }

    public override object Read(ES2Reader reader)
    {
        Equip equip = new Equip();
        Read(reader, equip);
        return equip;
    }

    public override void Read(ES2Reader reader, object c)
    {
        Equip equip = (Equip)c;

        equip.ID = reader.Read<int>();
        equip.Enhance = reader.Read<int>();
        equip.effect = GameManager.instance.FindEffectById(reader.Read<int>());
        equip.equippedBody = (Player.BodyParts)reader.Read<int>();
        equip.equippedPlayerId = reader.Read<int>();
        equip.rarity = reader.Read<Item.Rarity>();
        equip.favorite = reader.Read<bool>();

        // Runs after every stored field has been restored, so it sees the complete saved state.
        equip.GenerateFromSave();
    }
}
