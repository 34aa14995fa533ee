// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt and ObscuredFloat behave
// exactly as plain int/float (the value is kept as is, so default(ObscuredInt) == 0 and arrays start at 0).
// In JSON (Newtonsoft, which backs JsonUtility) they are written and read as plain numbers, like the game's
// plain-int "*Obs" mirror classes, so saved data takes the game's plain-format load path.
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
    {
        [SerializeField] private int value;

        public ObscuredInt(int value) { this.value = value; }

        public static implicit operator int(ObscuredInt v) { return v.value; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }

        public bool Equals(ObscuredInt other) { return value == other.value; }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt o) return value == o.value;
            if (obj is int i) return value == i;
            return false;
        }
        public override int GetHashCode() { return value.GetHashCode(); }
        public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }

        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
    }

    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
    {
        [SerializeField] private float value;

        public ObscuredFloat(float value) { this.value = value; }

        public static implicit operator float(ObscuredFloat v) { return v.value; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }

        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat o) return value.Equals(o.value);
            if (obj is float f) return value.Equals(f);
            return false;
        }
        public override int GetHashCode() { return value.GetHashCode(); }
        public int CompareTo(ObscuredFloat other) { return value.CompareTo(other.value); }

        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
    }

    // Plain JSON numbers for the obscured values (an object holding "value" is read too).
    internal sealed class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ObscuredInt) || objectType == typeof(ObscuredFloat);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is ObscuredInt i) writer.WriteValue((int)i);
            else if (value is ObscuredFloat f) writer.WriteValue((float)f);
            else writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            double number = 0.0;
            if (reader.TokenType == JsonToken.StartObject)
            {
                var obj = Newtonsoft.Json.Linq.JObject.Load(reader);
                var token = obj["value"];
                if (token != null && token.Type != Newtonsoft.Json.Linq.JTokenType.Null) number = (double)token;
            }
            else if (reader.TokenType == JsonToken.Integer || reader.TokenType == JsonToken.Float)
            {
                number = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (reader.TokenType == JsonToken.String)
            {
                double.TryParse((string)reader.Value, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out number);
            }
            if (objectType == typeof(ObscuredFloat)) return new ObscuredFloat((float)number);
            return new ObscuredInt((int)number);
        }
    }
}
