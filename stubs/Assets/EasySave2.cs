// Stand-in for Easy Save 2: "file.es?tag=T" paths kept on disk under
// Application.persistentDataPath, one JSON file holding many tags. With "&encrypt=true" the tag's
// value is kept AES-encrypted (Base64) and is read back only with the same flag; without it the
// cipher text comes back as it is kept. A type with an ES2Type subclass is written and read through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2
{
    static readonly Dictionary<Type, ES2Type> userTypes = new Dictionary<Type, ES2Type>();
    static readonly HashSet<System.Reflection.Assembly> scanned = new HashSet<System.Reflection.Assembly>();

    /// <summary>
    /// Every encrypted tag uses this one fixed key, and a password= entry in the path is ignored,
    /// unlike Easy Save 2, which encrypts with the password from the path or its settings.
    /// </summary>
    static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("ES2 stand-in password"));

    static (string file, string tag, bool encrypt) Parse(string path)
    {
        int q = path.IndexOf('?');
        if (q < 0) return (Path.Combine(Application.persistentDataPath, path), null, false);
        var query = path.Substring(q + 1).Split('&');
        string tag = query.Where(p => p.StartsWith("tag=")).Select(p => p.Substring(4)).FirstOrDefault();
        return (Path.Combine(Application.persistentDataPath, path.Substring(0, q)), tag, query.Contains("encrypt=true"));
    }

    static JToken Encrypt(JToken token)
    {
        using var aes = Aes.Create();
        aes.Key = key;
        byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(token.ToString(Newtonsoft.Json.Formatting.None)), aes.IV);
        return Convert.ToBase64String(aes.IV.Concat(data).ToArray());
    }

    static JToken Decrypt(JToken token)
    {
        using var aes = Aes.Create();
        aes.Key = key;
        byte[] all = Convert.FromBase64String((string)token);
        return JToken.Parse(Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16))));
    }

    static JObject Read(string file) => File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();

    static ES2Type UserType(Type t)
    {
        if (scanned.Add(t.Assembly))
            foreach (var ut in t.Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(ES2Type)) && !x.IsAbstract))
            {
                var inst = (ES2Type)Activator.CreateInstance(ut);
                userTypes[inst.type] = inst;
            }
        return userTypes.TryGetValue(t, out var u) ? u : null;
    }

    public static void Save<T>(T data, string path)
    {
        var (file, tag, encrypt) = Parse(path);
        var all = Read(file);
        var ut = data == null ? null : UserType(typeof(T));
        if (ut != null)
        {
            var w = new ES2Writer();
            ut.Write(data, w);
            all[tag] = w.items;
        }
        else all[tag] = data == null ? JValue.CreateNull() : JToken.FromObject(data);
        if (encrypt) all[tag] = Encrypt(all[tag]);
        File.WriteAllText(file, all.ToString());
    }

    public static T Load<T>(string path)
    {
        var (file, tag, encrypt) = Parse(path);
        var token = Read(file)[tag];
        if (encrypt && token != null) token = Decrypt(token);
        var ut = UserType(typeof(T));
        if (ut != null) return (T)ut.Read(new ES2Reader((JArray)token));
        // Without an ES2Type, a missing tag or file gives default here, while Easy Save 2's Load
        // throws for data that does not exist.
        return token == null ? default : token.ToObject<T>();
    }

    public static bool Exists(string path)
    {
        var (file, tag, _) = Parse(path);
        return tag == null ? File.Exists(file) : Read(file).ContainsKey(tag);
    }

    public static void Delete(string path)
    {
        var (file, tag, _) = Parse(path);
        if (tag == null) { File.Delete(file); return; }
        var all = Read(file);
        if (all.Remove(tag)) File.WriteAllText(file, all.ToString());
    }
}

public abstract class ES2Type
{
    public readonly Type type;
    protected ES2Type(Type type) { this.type = type; }
    public abstract void Write(object obj, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
    public virtual void Read(ES2Reader reader, object c) { }
}

public class ES2Writer
{
    internal readonly JArray items = new JArray();
    public void Write<T>(T value) => items.Add(value == null ? JValue.CreateNull() : JToken.FromObject(value));
}

public class ES2Reader
{
    readonly JArray items;
    int next;
    internal ES2Reader(JArray items) { this.items = items; }
    public T Read<T>() => items[next++].ToObject<T>();
}
