/*
 * Holds one mission bag row of a match, filled from MissionBagEntry_{index}_ attributes by the
 * indexed constructor, with an empty constructor for serializers.
 */
using Newtonsoft.Json;

namespace HuntShowdownStatsTracker.Lib
{
    public class MissionBagEntry
    {
        public Guid ID { get; set; }
        public int Amount { get; set; }
        public string? Category { get; set; }
        public string? DescriptorName { get; set; }
        public string? DescriptorScore { get; set; }
        public string? DescriptorType { get; set; }
        public string? Reward { get; set; }
        public string? RewardSize { get; set; }
        public string? UiName { get; set; }
        public string? UiName2 { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips the back link, so serializing an entry does not walk back into its
        /// match.
        /// </summary>
        [JsonIgnore]
        public virtual LastGameInfo LastGameInfo { get; set; }

        public MissionBagEntry()
        {

        }
        /// <summary>
        /// Only Amount is converted to a number, with unparsable text becoming 0; the other fields,
        /// DescriptorScore included, keep the raw text. Each key must be present, since the casts
        /// read the looked-up attribute's value.
        /// </summary>
        public MissionBagEntry(AttributesCollection attributes, int index)
        {
            Amount = (int)attributes[$"MissionBagEntry_{index}_Amount"];
            Category = (string?)attributes[$"MissionBagEntry_{index}_Category"];
            DescriptorName = (string?)attributes[$"MissionBagEntry_{index}_DescriptorName"];
            DescriptorScore = (string?)attributes[$"MissionBagEntry_{index}_descriptorScore"];
            DescriptorType = (string?)attributes[$"MissionBagEntry_{index}_DescriptorType"];
            Reward = (string?)attributes[$"MissionBagEntry_{index}_Reward"];
            RewardSize = (string?)attributes[$"MissionBagEntry_{index}_RewardSize"];
            UiName = (string?)attributes[$"MissionBagEntry_{index}_UiName"];
            UiName2 = (string?)attributes[$"MissionBagEntry_{index}_UiName2"];
        }
    }
}
