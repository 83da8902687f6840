// Stand-in for LitJson (JsonMapper, UnityTypeBindings), handing the work on to Newtonsoft.Json. Not LitJson's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>
        /// A member that leads back to an object already being written is skipped here. LitJson has
        /// no such setting and throws a JsonException instead once nesting passes its maximum
        /// depth.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new MapperContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);

        public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);
    }

    // Public properties, then public fields, as LitJson maps them (that order matters to setters with side effects);
    // a property's non-public setter is used on reading; members marked [JsonIgnore] are left out.
    class MapperContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Order = member is PropertyInfo ? 0 : 1;
            if (member is PropertyInfo info && info.GetSetMethod(true) != null)
                property.Writable = true;
            if (Attribute.IsDefined(member, typeof(Extensions.JsonIgnoreAttribute), true))
                property.Ignored = true;
            return property;
        }
    }

    public static class UnityTypeBindings
    {
        static readonly FieldsConverter converter = new FieldsConverter(typeof(Vector2), typeof(Vector3), typeof(Vector4),
            typeof(Vector2Int), typeof(Vector3Int), typeof(Quaternion), typeof(Color), typeof(Color32), typeof(Rect),
            typeof(Bounds), typeof(UnityEngine.Random.State));

        public static void Register()
        {
            if (!JsonMapper.Settings.Converters.Contains(converter))
                JsonMapper.Settings.Converters.Add(converter);
        }
    }

    // Writes a Unity struct as its plain instance fields (x, y, z...) and reads them back.
    class FieldsConverter : JsonConverter
    {
        readonly HashSet<Type> types;

        public FieldsConverter(params Type[] types) { this.types = new HashSet<Type>(types); }

        public override bool CanConvert(Type objectType) => types.Contains(objectType);

        static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        static string Name(FieldInfo field) => field.Name.StartsWith("<") ? field.Name.Substring(1, field.Name.IndexOf('>') - 1) : field.Name;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Fields(value.GetType()))
            {
                writer.WritePropertyName(Name(field));
                serializer.Serialize(writer, field.GetValue(value));
            }
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object value = Activator.CreateInstance(objectType);
            if (reader.TokenType == JsonToken.Null)
                return value;
            JObject json = JObject.Load(reader);
            foreach (FieldInfo field in Fields(objectType))
                if (json.TryGetValue(Name(field), out JToken token))
                    field.SetValue(value, token.ToObject(field.FieldType, serializer));
            return value;
        }
    }
}
