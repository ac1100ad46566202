/*
 * Shared types for JSON reading and mapping: public token kinds, internal grammar symbols and
 * conditions, property metadata, and importer and exporter delegates in both untyped internal and
 * generic public forms.
 */
using System;
using System.Reflection;

namespace LitJson
{
    public enum JsonToken
    {
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }

    internal enum ParserToken
    {
        /// <summary>
        /// Starting at 65536 puts every grammar symbol above the range of UTF-16 char values, so a
        /// symbol can never equal a single character.
        /// </summary>
        None = 65536,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,
        End,
        Epsilon
    }

    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    /// <summary>
    /// Describes one mapped member: IsField tells whether Info is a field or a property, and Type
    /// holds its value type.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
