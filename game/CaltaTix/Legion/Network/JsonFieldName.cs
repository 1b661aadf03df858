using System;

namespace CaltaTix.Legion.Network
{
    /// <summary>
    /// Names the JSON field that a property is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class JsonFieldName : Attribute
    {
        public string Name { get; set; }
    }
}
