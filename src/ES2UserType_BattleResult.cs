/*
 * Saves and loads a BattleResult as three bare values: exp and money as ints, then elapsedSecond
 * as a float. No field names or count are stored, so Read must take them in exactly the order
 * Write emits them.
 */
using UnityEngine;

public class ES2UserType_BattleResult : ES2Type
{
    public ES2UserType_BattleResult() : base(typeof(BattleResult)) { }

    public override void Write(object obj, ES2Writer writer)
    {
        BattleResult result = (BattleResult)obj;
        
        writer.Write(result.exp);
        writer.Write(result.money);
        writer.Write(result.elapsedSecond);
    }

    public override object Read(ES2Reader reader)
    {
        BattleResult result = new BattleResult();
        // Both Read overloads share this one field sequence, so a new field only has to be added
        // in one place on the load side.
        Read(reader, result);
        return result;
    }

    public override void Read(ES2Reader reader, object c)
    {
        BattleResult result = (BattleResult)c;

        result.exp = reader.Read<int>();
        result.money = reader.Read<int>();
        result.elapsedSecond = reader.Read<float>();
    }
}
