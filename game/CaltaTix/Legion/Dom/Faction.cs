/*
 * Faction record whose Id and Name map to the JSON fields "id" and "name".
 */
using CaltaTix.Legion.Network;

namespace CaltaTix.Legion.Dom {
	public class Faction {
		[JsonFieldName(Name = "id")]
        public int Id { get; set; }
		
		[JsonFieldName(Name = "name")]
		public string Name { get; set; }
	}
}
