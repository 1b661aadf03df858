/*
 * Deserializes JSON with System.Text.Json through one shared options object. Its type-info
 * resolver runs UseJsonFieldNames on each type's contract as that contract is built, so Read needs
 * no setup per call. Properties without JsonFieldName keep the serializer's default names and
 * setters.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace CaltaTix.Legion.Network
{
    /// <summary>
    /// Reads objects from JSON, each property from the field that its JsonFieldName names, private
    /// setters included.
    /// </summary>
    public static class JsonReader
    {
        #region Fields

        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseJsonFieldNames } }
        };

        #endregion

        #region Functionality

        public static T Read<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, _options);
        }

        private static void UseJsonFieldNames(JsonTypeInfo typeInfo)
        {
            foreach (var property in typeInfo.Properties)
            {
                var member = property.AttributeProvider as PropertyInfo;
                var fieldName = member == null ? null : member.GetCustomAttribute<JsonFieldName>();
                if (fieldName != null)
                {
                    property.Name = fieldName.Name;
                    // Setting the setter through reflection lets a property whose setter is
                    // private be filled, which the default contract would skip.
                    property.Set = member.SetValue;
                }
            }
        }

        #endregion
    }
}
