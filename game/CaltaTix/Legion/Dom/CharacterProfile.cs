using System;
using CaltaTix.Legion.Network;


namespace CaltaTix.Legion.Dom
{
    [Obsolete ("Changed to KitProfile",true)]
    public class CharacterProfile
    {
        [JsonFieldName(Name = "id")]
        public int Id { get; private set; }

        [JsonFieldName(Name = "weapon_primary_id")]
        public int PrimaryWeapon { get; private set; }

        [JsonFieldName(Name = "weapon_secondary_id")]
        public int SecondaryWeapon { get; private set; }

        [JsonFieldName(Name = "kill_count")]
        public int KillCount { get; private set; }

        [JsonFieldName(Name = "death_count")]
        public int DeathCount { get; private set; }

        [JsonFieldName(Name = "win_count")]
        public int WinCount { get; private set; }

        [JsonFieldName(Name = "total_play_count")]
        public int TotalPlayCount { get; private set; }
    }
}
