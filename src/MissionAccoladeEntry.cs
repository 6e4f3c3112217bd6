/*
 * Holds one accolade row of a match; the indexed constructor fills it from that index's
 * attributes, and the empty constructor lets serializers create it.
 */
using System.Text.Json.Serialization;

namespace HuntShowdownStatsTracker.Lib
{
    public class MissionAccoladeEntry
    {
        /// <summary>
        /// ID is skipped only by System.Text.Json, while LastGameInfo is skipped only by
        /// Newtonsoft.Json, which keeps Newtonsoft from writing the back link to the match.
        /// </summary>
        [JsonIgnore]
        public Guid ID { get; set; }
        public int BloodlineXP { get; set; }
        public int Bounty { get; set; }
        public string? Category { get; set; }
        public int EventPoints { get; set; }
        public int Gems { get; set; }
        public int GeneratedGems { get; set; }
        public int Gold { get; set; }
        public string? Header { get; set; }
        public int Hits { get; set; }
        public int HunterPoints { get; set; }
        public int HunterXP { get; set; }
        public int Weighting { get; set; }
        public int XP { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public virtual LastGameInfo LastGameInfo { get; set; }

        public MissionAccoladeEntry()
        {

        }
        /// <summary>
        /// Every listed attribute must exist, since each cast reads the value of what the lookup
        /// returns; key case varies but lookup ignores it, so index 1 reads Gold from
        /// MissionAccoladeEntry_1_Gold, and text such as "abc" becomes 0.
        /// </summary>
        public MissionAccoladeEntry(AttributesCollection attributes, int index) 
        {
            BloodlineXP = (int)attributes[$"MissionAccoladeEntry_{index}_bloodlineXp"];
            Bounty = (int)attributes[$"MissionAccoladeEntry_{index}_bounty"];
            Category = (string?)attributes[$"MissionAccoladeEntry_{index}_category"];
            EventPoints = (int)attributes[$"MissionAccoladeEntry_{index}_eventPoints"];
            Gems = (int)attributes[$"MissionAccoladeEntry_{index}_gems"];
            GeneratedGems = (int)attributes[$"MissionAccoladeEntry_{index}_generatedGems"];
            Gold = (int)attributes[$"MissionAccoladeEntry_{index}_Gold"];
            Header = (string?)attributes[$"MissionAccoladeEntry_{index}_Header"];
            Hits = (int)attributes[$"MissionAccoladeEntry_{index}_hits"];
            HunterPoints = (int)attributes[$"MissionAccoladeEntry_{index}_HunterPoints"];
            HunterXP = (int)attributes[$"MissionAccoladeEntry_{index}_hunterxp"];
            Weighting = (int)attributes[$"MissionAccoladeEntry_{index}_weighting"];
            XP = (int)attributes[$"MissionAccoladeEntry_{index}_xp"];
        }
    }
}
