/*
 * Models one player of one team in a match. The indexed constructor reads that player's
 * MissionBagPlayer_ attributes into flags, a number and tooltip texts, and LastGameInfo.Events
 * later reads the Tooltip_ properties by reflection to build the timeline. HasToolTips uses the
 * same reflection to decide whether a player takes part in that scan.
 */
using System.Reflection;

namespace HuntShowdownStatsTracker.Lib
{
    public class Player
    {
        public Guid ID { get; set; }
        public Player()
        {

        }

        /// <summary>
        /// Any property whose name starts with "Tooltip" in any case counts, so a new such property
        /// changes this check; text of only spaces still counts as present, because only null and
        /// empty are excluded.
        /// </summary>
        public bool HasToolTips { get {
                return this.GetType().GetProperties().Where(p => p.Name.StartsWith("Tooltip", StringComparison.InvariantCultureIgnoreCase)).ToList().Any(p => !string.IsNullOrEmpty(p.GetValue(this)?.ToString())); 
            } }

        /// <summary>
        /// Parameters come as player then team, while keys put the team first: teamNo 1 and
        /// playerNo 2 read keys starting MissionBagPlayer_1_2_. LastGameInfo.Teams passes the
        /// team's No as teamNo.
        /// </summary>
        public Player(AttributesCollection attributes, int playerNo, int teamNo)
        {
            try
            {
                // Assignments run in this order, so if one lookup fails the fields above it keep
                // their values and those below stay at their defaults.
                this.BloodlineName = (string?)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_blood_line_name"];
                // A flag stored as "1" or "True" becomes true here; "0", "yes" or any other text
                // becomes false.
                this.BountyExtracted = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_bountyextracted"];
                this.BountyPickedUp = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_BountyPickedUp"];
                this.DownedByMe = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_DownedByMe"];
                this.DownedByTeammate = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_DownedByTeammate"];
                this.DownedMe = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_DownedMe"];
                this.DownedTeammate = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_DownedTeammate"];
                this.HadWellspring = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_HadWellSpring"];
                this.HadBounty = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_HadBounty"];
                this.IsPartner = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_IsPartner"];
                this.IsSoulSurvivor = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_IsSoulSurvivor"];
                this.KilledByMe = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_KilledByMe"];
                this.KilledByTeammate = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_KilledByTeamMate"];
                this.KilledMe = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_KilledMe"];
                this.KilledTeammate = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_KilledTeammate"];
                // MMR text that does not parse as an integer becomes 0 rather than failing.
                this.MMR = (int)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_MMR"];
                this.ProfileID = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_ProfileID"];
                this.Proximity = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_Proximity"];
                this.ProximityToMe = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_ProximityToMe"];
                this.ProximityToTeammate = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_ProximityToTeammate"];
                this.Skillbased = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_Skillbased"];
                this.TeamExtraction = (bool)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TeamExtraction"];
                // This key is lower case with an underscore after the prefix, unlike the other
                // tooltip keys; lookup ignores case but not the underscore.
                this.Tooltip_DownedByTeammate = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_tooltip_downedbyteammate"];
                this.Tooltip_BountyPickedUp = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipBountyPickedUp"];
                this.Tooltip_DownedByMe = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipDownedByMe"];
                this.Tooltip_DownedTeammate = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipDownedTeammate"];
                this.Tooltip_KilledByMe = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipKilledByMe"];
                this.Tooltip_KilledByTeammate = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipKilledByTeammate"];
                this.Tooltip_KilledMe = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipKilledMe"];
                this.Tooltip_KilledTeamMate = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipKilledTeamMate"];
                // When this text is not empty, Events requires it to contain the extracted bounty
                // marker.
                this.Tooltip_BountyExtracted = (string)attributes[$"MissionBagPlayer_{teamNo}_{playerNo}_TooltipBountyExtracted"];
            }
            catch (Exception)
            {
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Date is not read from any attribute and stays at its default unless assigned.
        /// </summary>
        public DateTime Date { get; set; }

        public string? BloodlineName { get; set; }
        public bool BountyExtracted { get; set; }
        public bool BountyPickedUp { get; set; }
        public bool DownedByMe { get; set; }
        public bool DownedByTeammate { get; set; }
        public bool DownedMe { get; set; }
        public bool DownedTeammate { get; set; }
        public bool HadWellspring { get; set; }
        public bool HadBounty { get; set;}
        public bool IsPartner { get; set; }
        public bool IsSoulSurvivor { get; set; }
        public bool KilledByMe { get; set; }
        public bool KilledByTeammate { get; set; }
        public bool KilledMe { get; set; }
        public bool KilledTeammate { get; set; }
        public int MMR { get; set; }
        public string? ProfileID { get; set; }
        public bool Proximity { get; set; }
        public bool ProximityToMe { get; set; }
        public bool ProximityToTeammate { get; set; }
        public bool Skillbased { get; set; }
        public bool TeamExtraction { get; set; }
        /// <summary>
        /// Only these Tooltip_ properties feed the timeline; each holds raw tooltip text with the
        /// event times inside it.
        /// </summary>
        public string? Tooltip_DownedByTeammate { get; set; }
        public string? Tooltip_BountyExtracted { get; set; }
        public string? Tooltip_BountyPickedUp { get; set; }
        public string? Tooltip_DownedByMe { get; set; }
        public string? Tooltip_DownedTeammate { get; set; }
        public string? Tooltip_KilledByMe { get; set; }
        public string? Tooltip_KilledByTeammate { get; set; }
        public string? Tooltip_KilledMe { get; set; }
        public string? Tooltip_KilledTeamMate { get; set; }
    }
}
