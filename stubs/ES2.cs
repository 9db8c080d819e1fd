// Stand-in for Easy Save 2: each key is a binary file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ES2 {
    static readonly Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();

    /// <summary>
    /// Easy Save 2 reads a slash as a folder and ?tag= as a tag inside one file. Here such keys
    /// become flat files of their own.
    /// </summary>
    static string PathOf(string key) {
        foreach (char c in Path.GetInvalidFileNameChars()) {
            key = key.Replace(c, '_');
        }
        return Path.Combine(Application.persistentDataPath, key);
    }

    public static bool Exists(string key) {
        return File.Exists(PathOf(key));
    }

    public static void Save<T>(T value, string key) {
        using (var w = new BinaryWriter(File.Create(PathOf(key)))) {
            new ES2Writer(w).Write(value);
        }
    }

    public static T Load<T>(string key) {
        using (var r = new BinaryReader(File.OpenRead(PathOf(key)))) {
            return new ES2Reader(r).Read<T>();
        }
    }

    public static List<T> LoadList<T>(string key) {
        return Load<List<T>>(key);
    }

    //配列とList<>の要素の型（それ以外はnull）
    internal static Type ElementType(Type t) {
        if (t.IsArray) return t.GetElementType();
        return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
    }

    //ES2Typeの派生クラスを読み込み済みのアセンブリから探す
    internal static ES2Type TypeFor(Type t) {
        if (!types.ContainsKey(t)) {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
                if (a != typeof(ES2Type).Assembly && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == "Stubs")) continue;
                foreach (var c in a.GetTypes()) {
                    if (!c.IsAbstract && typeof(ES2Type).IsAssignableFrom(c) && c.GetConstructor(Type.EmptyTypes) != null) {
                        var es = (ES2Type)Activator.CreateInstance(c);
                        types[es.type] = es;
                    }
                }
            }
        }
        return types[t];
    }
}

public abstract class ES2Type {
    public Type type;
    public byte key;

    protected ES2Type(Type type) {
        this.type = type;
    }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);

    public virtual void Read(ES2Reader reader, object c) {
        throw new NotSupportedException(GetType().Name + " reads only into a new object");
    }
}

public class ES2_float : ES2Type {
    public ES2_float() : base(typeof(float)) { }

    public override void Write(object data, ES2Writer writer) {
        writer.writer.Write((float)data);
    }

    public override object Read(ES2Reader reader) {
        return reader.reader.ReadSingle();
    }
}

public class ES2Writer {
    public BinaryWriter writer;

    public ES2Writer(BinaryWriter writer) {
        this.writer = writer;
    }

    public void Write<T>(T value) {
        WriteObject(value, typeof(T));
    }

    public void Write<T>(T[] values) {
        WriteObject(values, typeof(T[]));
    }

    //数値・文字列・enumはそのまま、配列とリストは個数の後に要素、クラスはそのES2Typeで
    void WriteObject(object v, Type t) {
        if (t.IsEnum) {
            writer.Write(Convert.ToInt32(v));
            return;
        }
        switch (Type.GetTypeCode(t)) {
            case TypeCode.Int32: writer.Write((int)v); return;
            case TypeCode.Int64: writer.Write((long)v); return;
            case TypeCode.Single: writer.Write((float)v); return;
            case TypeCode.Double: writer.Write((double)v); return;
            case TypeCode.Boolean: writer.Write((bool)v); return;
            case TypeCode.String: writer.Write((string)v); return;
        }
        Type e = ES2.ElementType(t);
        if (e == null) {
            ES2.TypeFor(t).Write(v, this);
            return;
        }
        var list = (IList)v;
        writer.Write(list.Count);
        foreach (object o in list) {
            WriteObject(o, e);
        }
    }
}

public class ES2Reader {
    public BinaryReader reader;

    public ES2Reader(BinaryReader reader) {
        this.reader = reader;
    }

    public T Read<T>() {
        return (T)ReadObject(typeof(T));
    }

    public T[] ReadArray<T>(ES2Type type) {
        var a = new T[reader.ReadInt32()];
        for (int i = 0; i < a.Length; i++) {
            a[i] = (T)type.Read(this);
        }
        return a;
    }

    object ReadObject(Type t) {
        if (t.IsEnum) return Enum.ToObject(t, reader.ReadInt32());
        switch (Type.GetTypeCode(t)) {
            case TypeCode.Int32: return reader.ReadInt32();
            case TypeCode.Int64: return reader.ReadInt64();
            case TypeCode.Single: return reader.ReadSingle();
            case TypeCode.Double: return reader.ReadDouble();
            case TypeCode.Boolean: return reader.ReadBoolean();
            case TypeCode.String: return reader.ReadString();
        }
        Type e = ES2.ElementType(t);
        if (e == null) return ES2.TypeFor(t).Read(this);
        int n = reader.ReadInt32();
        IList list = t.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
        for (int i = 0; i < n; i++) {
            if (t.IsArray) list[i] = ReadObject(e);
            else list.Add(ReadObject(e));
        }
        return list;
    }
}
