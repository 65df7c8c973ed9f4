/*
 * Json.NET converter used only when writing Vector3. It serialises the value with default rules
 * and, when that yields an object, adds a leading "Keys" array of the x, y and z names it finds.
 * Because CanRead is false, reading Vector3 bypasses this class, and ReadJson only throws.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace JsonDotNet.Extras.CustomConverters
{
    public class Vector3Converter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var jObject = JToken.FromObject(value);
            if (jObject.Type != JTokenType.Object)
            {
                jObject.WriteTo(writer);
            }
            else
            {
                // add to the json object that we will serialize a "Keys" array
                var token = (JObject)jObject;
                // Example: {"x":1,"y":2,"z":3} gains "Keys":["x","y","z"] at the front; names
                // appear in the token's property order, and other properties are kept unlisted.
                var propertyNames = (from p in token.Properties() where p.Name == "x" || p.Name == "y" || p.Name == "z" select p.Name).ToList();
                token.AddFirst(new JProperty("Keys", new JArray(propertyNames)));

                // write the json object to the json stream
                token.WriteTo(writer);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }

        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector3);
        }
    }
}
