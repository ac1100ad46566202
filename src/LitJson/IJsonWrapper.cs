/*
 * Defines the JSON value kinds and the interface a JSON value container exposes. It acts as both a
 * list and an ordered dictionary, reports and sets its kind, reads and writes typed scalars, and
 * writes itself out as JSON text or to a JsonWriter. WrapperFactory is a delegate that returns a
 * new IJsonWrapper.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public interface IJsonWrapper : IList, IOrderedDictionary
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();

        void SetBoolean(bool val);
        void SetDouble(double val);
        void SetInt(int val);
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);

        string ToJson();
        void ToJson(JsonWriter writer);
    }

    public delegate IJsonWrapper WrapperFactory();
}
