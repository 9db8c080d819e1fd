/*
 * Saves a Player's ID, experience, name and position. On load it rebuilds the stats that are not
 * stored: base stats are looked up in generalDB by player ID, and LevelUp runs afterwards.
 */
using UnityEngine;

public class ES2UserType_Player : ES2Type
{
    public ES2UserType_Player() : base(typeof(Player)) { }

    public override void Write(object obj, ES2Writer writer)
    {
        Player player = (Player)obj;

        writer.Write(player.ID);
        writer.Write<double>(player.Exp);
        writer.Write(player.Name);
        writer.Write(player.Position);

    }

    public override object Read(ES2Reader reader)
    {
        Player player = new Player();
        Read(reader, player);
        return player;
    }

    public override void Read(ES2Reader reader, object c)
    {
        Player player = (Player)c;
        player.ID = reader.Read<int>();
        player.Exp = reader.Read<double>();
        player.Name = reader.Read<string>();
        player.Position = reader.Read<int>();
        // Must come after the ID read, because the stats lookup is keyed by the loaded player.ID.
        // LevelUp follows only once the base stats are set.
        player.SetBaseStats(GameManager.instance.generalDB.FindPlayerStatsById(player.ID));
        player.LevelUp();
        
    }
}
