// Stand-in for the SmartFox client API (not the real library): typed SFSObject/SFSArray with strict getters and a typed JSON form for the wire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// This stub has only these eight types. The SmartFox library also has NULL, BYTE, SHORT,
    /// DOUBLE, CLASS and the typed array types, so their numeric values differ too.
    /// </summary>
    public enum SFSDataType { BOOL, INT, LONG, FLOAT, UTF_STRING, TEXT, SFS_OBJECT, SFS_ARRAY }

    public class SFSDataWrapper
    {
        public SFSDataType Type;
        public object Data;
        public SFSDataWrapper(SFSDataType type, object data) { Type = type; Data = data; }

        // [ "TYPE", value ]
        public JsonNode ToJson()
        {
            JsonNode v = Type switch
            {
                SFSDataType.BOOL => JsonValue.Create((bool)Data),
                SFSDataType.INT => JsonValue.Create((int)Data),
                SFSDataType.LONG => JsonValue.Create((long)Data),
                SFSDataType.FLOAT => JsonValue.Create((float)Data),
                SFSDataType.UTF_STRING or SFSDataType.TEXT => JsonValue.Create((string)Data),
                SFSDataType.SFS_OBJECT => ((SFSObject)Data).ToJson(),
                _ => ((SFSArray)Data).ToJson(),
            };
            return new JsonArray(JsonValue.Create(Type.ToString()), v);
        }

        public static SFSDataWrapper FromJson(JsonNode n)
        {
            var type = Enum.Parse<SFSDataType>((string)n[0]);
            JsonNode v = n[1];
            object data = type switch
            {
                SFSDataType.BOOL => v.GetValue<bool>(),
                SFSDataType.INT => v.GetValue<int>(),
                SFSDataType.LONG => v.GetValue<long>(),
                SFSDataType.FLOAT => v.GetValue<float>(),
                SFSDataType.UTF_STRING or SFSDataType.TEXT => v == null ? null : v.GetValue<string>(),
                SFSDataType.SFS_OBJECT => SFSObject.FromJson(v),
                _ => SFSArray.FromJson(v),
            };
            return new SFSDataWrapper(type, data);
        }
    }

    /// <summary>
    /// Declares only the getters and putters this program calls. The library's ISFSObject also has
    /// others, such as the double, byte and array ones.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        string GetUtfString(string key);
        string GetText(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        void PutBool(string key, bool v);
        void PutInt(string key, int v);
        void PutLong(string key, long v);
        void PutFloat(string key, float v);
        void PutUtfString(string key, string v);
        void PutText(string key, string v);
        void PutSFSArray(string key, ISFSArray v);
        void PutSFSObject(string key, ISFSObject v);
        string ToJsonText();
    }

    /// <summary>
    /// Holds and returns only SFSObject elements through these methods. The library's ISFSArray can
    /// also add and get the other data types.
    /// </summary>
    public interface ISFSArray : IEnumerable
    {
        int Count { get; }
        int Size();
        void AddSFSObject(ISFSObject v);
        ISFSObject GetSFSObject(int index);
        string ToJsonText();
    }

    // Getters unbox the stored value: asking for another type than the one put throws InvalidCastException.
    // A missing key throws for value types and gives null for strings, objects and arrays.
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        public static SFSObject NewInstance() => new SFSObject();

        public bool ContainsKey(string key) => data.ContainsKey(key);
        public string[] GetKeys() => data.Keys.ToArray();
        public int Size() => data.Count;

        T Value<T>(string key) where T : struct
        {
            if (!data.TryGetValue(key, out var w)) throw new KeyNotFoundException("SFSObject has no key " + key);
            return (T)w.Data;
        }
        public SFSDataWrapper GetData(string key) => data.TryGetValue(key, out var w) ? w : null;
        object Ref(string key) => data.TryGetValue(key, out var w) ? w.Data : null;

        public bool GetBool(string key) => Value<bool>(key);
        public int GetInt(string key) => Value<int>(key);
        public long GetLong(string key) => Value<long>(key);
        public float GetFloat(string key) => Value<float>(key);
        public string GetUtfString(string key) => (string)Ref(key);
        public string GetText(string key) => (string)Ref(key);
        public ISFSArray GetSFSArray(string key) => (ISFSArray)Ref(key);
        public ISFSObject GetSFSObject(string key) => (ISFSObject)Ref(key);

        void Put(string key, SFSDataType t, object v) => data[key] = new SFSDataWrapper(t, v);
        public void PutBool(string key, bool v) => Put(key, SFSDataType.BOOL, v);
        public void PutInt(string key, int v) => Put(key, SFSDataType.INT, v);
        public void PutLong(string key, long v) => Put(key, SFSDataType.LONG, v);
        public void PutFloat(string key, float v) => Put(key, SFSDataType.FLOAT, v);
        public void PutUtfString(string key, string v) => Put(key, SFSDataType.UTF_STRING, v);
        public void PutText(string key, string v) => Put(key, SFSDataType.TEXT, v);
        public void PutSFSArray(string key, ISFSArray v) => Put(key, SFSDataType.SFS_ARRAY, v);
        public void PutSFSObject(string key, ISFSObject v) => Put(key, SFSDataType.SFS_OBJECT, v);

        public JsonObject ToJson()
        {
            var o = new JsonObject();
            foreach (var kv in data) o[kv.Key] = kv.Value.ToJson();
            return o;
        }

        public static SFSObject FromJson(JsonNode n)
        {
            var o = new SFSObject();
            foreach (var kv in n.AsObject()) o.data[kv.Key] = SFSDataWrapper.FromJson(kv.Value);
            return o;
        }

        public string ToJsonText() => ToJson().ToJsonString();
        public static SFSObject FromJsonText(string s) => FromJson(JsonNode.Parse(s));
        public override string ToString() => ToJsonText();
    }

    public class SFSArray : ISFSArray
    {
        readonly List<SFSDataWrapper> items = new List<SFSDataWrapper>();

        public static SFSArray NewInstance() => new SFSArray();

        public int Count => items.Count;
        public int Size() => items.Count;
        public void AddSFSObject(ISFSObject v) => items.Add(new SFSDataWrapper(SFSDataType.SFS_OBJECT, v));
        public ISFSObject GetSFSObject(int index) => (ISFSObject)items[index].Data;

        // foreach yields the stored values (SFSObject for objects)
        public IEnumerator GetEnumerator() => items.Select(w => w.Data).GetEnumerator();

        public JsonArray ToJson()
        {
            var a = new JsonArray();
            foreach (var w in items) a.Add(w.ToJson());
            return a;
        }

        public static SFSArray FromJson(JsonNode n)
        {
            var a = new SFSArray();
            foreach (var e in n.AsArray()) a.items.Add(SFSDataWrapper.FromJson(e));
            return a;
        }

        public string ToJsonText() => ToJson().ToJsonString();
        public override string ToString() => ToJsonText();
    }
}
