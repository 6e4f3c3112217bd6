/*
 * Holds one team of a match, read from MissionBagTeam_{i}_ attributes by the indexed constructor;
 * LastGameInfo.Teams then adds NumberOfPlayers players to Players.
 */
using Newtonsoft.Json;

namespace HuntShowdownStatsTracker.Lib
{
    public class Team
    {
        public Guid ID { get; set; }
        public int No { get; set; }
        public bool Handicap { get; set; }
        public bool IsInvite { get; set; }
        public int MMR { get; set; }
        public int NumberOfPlayers { get; set; }
        public bool OwnTeam { get; set; }
        /// <summary>
        /// Starts as an empty list so players can be added right after construction.
        /// </summary>
        public virtual List<Player> Players { get; set; } = new List<Player>();

        public Team()
        {

        }
        [JsonIgnore]
        public virtual LastGameInfo LastGameInfo { get; set; }
        public Team(AttributesCollection attributes, int i)
        {
            // No keeps the index so players are read under the same team number.
            this.No = i;
            this.Handicap = (bool)attributes[$"MissionBagTeam_{i}_handicap"];
            this.IsInvite = (bool)attributes[$"MissionBagTeam_{i}_isinvite"];
            this.MMR = (int)attributes[$"MissionBagTeam_{i}_mmr"];
            this.NumberOfPlayers = (int)attributes[$"MissionBagTeam_{i}_NumPlayers"];
            this.OwnTeam = (bool)attributes[$"MissionBagTeam_{i}_ownteam"];
        }
    }
}
