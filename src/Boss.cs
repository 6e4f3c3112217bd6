/*
 * A named boss tied to its match; System.Text.Json skips the back link.
 */
using System.Text.Json.Serialization;

namespace HuntShowdownStatsTracker.Lib
{
    public class Boss
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        [JsonIgnore]
        public virtual LastGameInfo LastGameInfo { get; set; }
    }
}
