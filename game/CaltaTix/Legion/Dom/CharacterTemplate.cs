using System;
using System.Collections.Generic;
using CaltaTix.Legion.Network;

namespace CaltaTix.Legion.Dom
{
    [Obsolete ("Change to KitTemplate",true)]
    public class CharacterTemplate
    {

        [JsonFieldName(Name = "id")]
        public int Id { get; private set; }

        [JsonFieldName(Name = "name")]
        public string Name { get; private set; }

        [JsonFieldName(Name = "allowed_weapons")]
        public List<int> AllowedWeapons { get; private set; }
    }
}
