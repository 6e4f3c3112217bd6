/*
 * Turns one match summary XML file into a typed model: Load reads the file, converts the XML to
 * JSON, deserializes it into this class and derives ID from an MD5 of the event timeline. Most
 * scalar properties return an assigned value if there is one, otherwise the matching attribute
 * cast to int or bool. Teams, Entries and Accolades are built from the attributes on first read
 * and then kept, while Events, and Bosses unless assigned, are rebuilt on each read. Teams, bag
 * entries and accolades get this instance as their back link; players and bosses do not.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using System.Linq;
using Formatting = Newtonsoft.Json.Formatting;
using System.Xml;

namespace HuntShowdownStatsTracker.Lib
{
    public class LastGameInfo : IDisposable
    {
        /// <summary>
        /// Member names must equal the Player tooltip property names minus "Tooltip_", ignoring
        /// case, because Events turns each property name into a member with Enum.Parse;
        /// Tooltip_KilledTeamMate maps to KilledTeammate.
        /// </summary>
        public enum TimelineEvent
        {
            DownedByTeammate,
            BountyExtracted,
            BountyPickedUp,
            DownedByMe,
            DownedTeammate,
            KilledByMe,
            KilledByTeammate,
            KilledMe,
            KilledTeammate,
        }
        public class TimelineEntry
        {
            public Player Player { get; set; }
            public TimelineEvent Event { get; set; }
            public TimeSpan Timestamp { get; set; }
        }
        private Guid id;
        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }
        private HuntAttributes? root;
        /// <summary>
        /// Newtonsoft.Json fills this private property from the "Attributes" key because of the
        /// attribute; the setter then keeps only attributes whose name starts with "Mission" in any
        /// case, so later lookups scan match data only.
        /// </summary>
        [JsonProperty("Attributes")]
        private HuntAttributes? Root
        {
            get { return root; }
            set 
            { 
                this.root = value; 
                this.root.AttributeList = root.AttributeList.Where(a => a.Name.StartsWith("Mission", StringComparison.InvariantCultureIgnoreCase)).ToList(); 
            }
        }
        [JsonIgnore]
		private AttributesCollection Attributes { get { return new AttributesCollection(this.Root?.AttributeList); } }
        public DateTime? DateTimeUploaded { get; set; }
        private string? version;
        public string? Version
        {
            get
            {
                // An assigned version wins over the root element's one; with neither, this is
                // null.
                return this.version == null ? this.Root?.Version : this.version;
            }
            set { 
                this.version = value; 
            }
        }
        [JsonIgnore]
        public string SteamProfileID { get; set; }
        private int? numberOfTeams;
        public int? NumberOfTeams { 
            get {
                // Shared by the scalar properties below: an assigned value wins, else the
                // attribute text goes through HuntAttribute's casts, so "12" gives 12 and
                // unparsable text gives 0.
                return numberOfTeams ?? this.Attributes["MissionBagNumTeams"];
            }
            set { 
                numberOfTeams = value;
            }
        }
        private int? numberOfAccolades;
        public int? NumberOfAccolades {
            get
            {
                return this.numberOfAccolades ?? this.Attributes["MissionBagNumAccolades"];
            }
            set {
                numberOfAccolades = value;
            }
        }
        private int? numberOfMissionBagEntries;
        public int? NumberOfMissionBagEntries {
            get
            {
                return this.numberOfMissionBagEntries ?? this.Attributes["MissionBagNumEntries"];
            }
            set
            {
                numberOfMissionBagEntries = value;
            }
        }
        private bool? isQuickPlay;
        public bool? IsQuickPlay {
            get {
                return this.isQuickPlay ?? this.Attributes["MissionBagIsQuickplay"];
            }
            set {
                this.isQuickPlay = value;
            }
        }
        public bool? IsBountyHunt
        {
            get
            {
                // Null when IsQuickPlay is null, otherwise its negation, so a quick play match
                // reads false.
                return this.IsQuickPlay == null ? null : !(this.IsQuickPlay ?? false);
            }
        }
        private bool? isHunterDead;
        public bool? IsHunterDead
        {
            get
            {
                return this.isHunterDead ?? this.Attributes["MissionBagIsHunterDead"];
            }
            set
            {
                this.isHunterDead = value;
            }
        }
        private bool? isFbeBonusEnabled;
        public bool? IsFbeBonusEnabled {
            get { return this.isFbeBonusEnabled ?? this.Attributes["MissionBagIsFbeBonusEnabled"]; }
            set { isFbeBonusEnabled = value; }
        }
        private int? fbeHunterXpBonus;
        public int? FbeHunterXpBonus {
            get {
                return fbeHunterXpBonus ?? this.Attributes["MissionBagFbeHunterXpBonus"];
            }
            set {
                fbeHunterXpBonus = value;
            }
        }
        private int? fbeGoldBonus;
        public int? FbeGoldBonus
        {
            get
            {
                return this.fbeGoldBonus ?? this.Attributes["MissionBagFbeGoldBonus"];
            }
            set
            {
                this.fbeGoldBonus = value;
            }
        }

        private List<Boss>? bosses;
        private string[] bossNames = new string[] { "Butcher", "Spider", "Assassin", "Scrapbeak" };
        /// <summary>
        /// Flag index 0 to 3 maps to the matching entry in bossNames, so the two must stay in the
        /// same order. A missing flag attribute throws on the bool cast. The built list is not
        /// cached, so every read makes new Boss objects.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public virtual List<Boss> Bosses {
            get 
            {
                if(this.bosses != null)
                {
                    return this.bosses;
                }
                var bossList = new List<Boss>();
                for (int x = 0; x < this.bossNames.Length; x++) {
                    // With MissionBagBoss_2 set to "1" and the others "0", the list holds only the
                    // Assassin entry.
                    if((bool)Attributes[$"MissionBagBoss_{x}"])
                    {
                        bossList.Add(new Boss { Name = this.bossNames[x] });
                    }
                }
                return bossList;
            }
            set
            {
                this.bosses = value;
            }
        }
        
        private List<MissionAccoladeEntry>? accolades;
        /// <summary>
        /// Replace makes Newtonsoft.Json create a new list and pass it to the setter; without it,
        /// deserializing would call the getter, which builds the list from attributes, and add the
        /// JSON items onto that list.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public virtual List<MissionAccoladeEntry>? Accolades
        {
            get
            {
                if (this.accolades != null)
                {
                    return this.accolades;
                }
                // Built once and kept, so later changes to NumberOfAccolades or the attributes do
                // not alter it; a count of 3 reads accolade indexes 0 to 2.
                this.accolades = new List<MissionAccoladeEntry>();

                for (int x = 0; x < NumberOfAccolades;x++)
                {
                    this.accolades.Add(new MissionAccoladeEntry(this.Attributes, x) { LastGameInfo = this });
                }
                return this.accolades;
            }
            set
            {
                this.accolades = value;
            }
        }
        
                
        private List<MissionBagEntry> entries;
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public virtual List<MissionBagEntry>? Entries { 
            get 
            {
                if (this.entries != null)
                {
                    return this.entries;
                }

                // Same first-read caching as Accolades; index x reads the MissionBagEntry_x_
                // attributes.
                this.entries = new List<MissionBagEntry>();

                for (int x = 0; x < this.NumberOfMissionBagEntries;x++) {
                    entries.Add(new MissionBagEntry(this.Attributes, x) { LastGameInfo = this });
                }
                return this.entries;
            }
            set { 
                this.entries = value; 
            }
        }

        public string? UploadProfileID { get; set; }

        [JsonIgnore]
        [NotMapped]
        public List<TimelineEntry> Events { 
            get 
            {
                // Reading Teams here builds and caches teams and players if that has not happened
                // yet; only players with some tooltip text are scanned.
                var players = from t in this.Teams
                              from p in t.Players.Where(p => p.HasToolTips) 
                              select p;
                var timelineEvents = new List<TimelineEntry>();
                foreach (Player p in players)
                {
                    // Every property starting with "Tooltip" is read by reflection, so a new such
                    // property on Player needs a matching TimelineEvent member or Enum.Parse below
                    // throws.
                    var tooltipProps = p.GetType().GetProperties().Where(p => p.Name.StartsWith("Tooltip", StringComparison.InvariantCultureIgnoreCase)).ToList();
                    foreach (PropertyInfo eventProp in tooltipProps) 
                    {
                        var raw = eventProp.GetValue(p)?.ToString();
                        if (!string.IsNullOrEmpty(raw))
                        {
                            if (eventProp.Name.Equals("Tooltip_BountyExtracted"))
                            {
                                // Drops the text before the extracted bounty marker, which must be
                                // present, since Substring(-1) throws when IndexOf finds nothing.
                                raw = raw.Substring(raw.IndexOf("@ui_team_details_extracted_bounty"));
                            }
                            // Drops any text before the first white font tag; a tag already at
                            // index 0 needs no cut.
                            if(raw.IndexOf(" [<font color='0xffffff'>") > 0)
                            {
                                raw = raw.Substring(raw.IndexOf(" [<font color='0xffffff'>"));
                            }
                            // Likewise drops any text before the first "~@" separator, so the
                            // split starts at an event.
                            if (raw.IndexOf("~@") > 0)
                            {
                                raw = raw.Substring(raw.IndexOf("~@"));
                            }
                            // Spaces are removed before splitting, so " [<font
                            // color='0xffffff'>12:34</font>]" becomes
                            // "[<fontcolor='0xffffff'>12:34</font>]" and the time still sits
                            // between the first '>' and the next '<'.
                            foreach (var tooltip in raw.Replace(" ", "").Split(new string[] { "~@" }, StringSplitOptions.RemoveEmptyEntries)) 
                            { 
                                string ts = null;
                                // The format is chosen from the spaced raw text, not the piece;
                                // with no font tag the time comes after the last '~' of the whole
                                // raw text, so every piece of that tooltip gets the same time.
                                if (raw.IndexOf(" [<font color='0xffffff'>") >= 0)
                                {
                                    ts = tooltip.Substring(tooltip.IndexOf(">") + 1);
                                    ts = ts.Substring(0, ts.IndexOf("<"));
                                }
                                else
                                {
                                    ts = raw.Substring(raw.LastIndexOf("~") + 1);
                                }
                                // Only text with a colon becomes an event; "12:34" gives 12
                                // minutes 34 seconds, and a non-numeric part makes int.Parse
                                // throw.
                                if (ts.Contains(':')){
                                    var t = ts.Split(':');
                                    timelineEvents.Add(new TimelineEntry {
                                        Event = (TimelineEvent)Enum.Parse(typeof(TimelineEvent), eventProp.Name.Replace("Tooltip_",""), true),
                                        Timestamp = new TimeSpan(0, int.Parse(t[0]), int.Parse(t[1])),
                                        Player = p
                                    });
                                }                                
                            }
                        }

                    }
                }
                // OrderBy is a stable sort, so events with equal times keep player and property
                // order.
                return timelineEvents.OrderBy(e => e.Timestamp).ToList();
            }
        }

        private List<Team>? teams;
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public virtual List<Team>? Teams { 
            get 
            {
                if(this.teams != null)
                {
                    return this.teams;
                }

                this.teams = new List<Team>();

                // For team x it reads MissionBagTeam_x_ attributes, then adds NumberOfPlayers
                // players under the team's No; with 3 players in team 1 it reads
                // MissionBagPlayer_1_0_ to MissionBagPlayer_1_2_.
                for(int x = 0;x < this.NumberOfTeams;x++)
                {
                    var t = new Team(this.Attributes, x) 
                    { 
                        LastGameInfo = this 
                    };
                    for (int playerIndex=0; playerIndex < t.NumberOfPlayers;playerIndex++)
                    {
                        var p = new Player(this.Attributes, playerIndex, t.No);
                        t.Players.Add(p);
                    }
                    this.teams.Add(t);
                }
                return this.teams;
            }
            set {
                this.teams = value; 
            }
        }

        /// <summary>
        /// Reads with FileShare.ReadWrite so the file can be read while another process still
        /// writes to it. Failures are retried with no delay, and the eleventh failure is thrown.
        /// </summary>
        public static LastGameInfo Load(string filepath)
        {
            XmlDocument doc = new XmlDocument();
            bool retry = true;
            int count = 0;
            while (retry)
            {
                try
                {
                    using (FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var read = new StreamReader(stream))
                        {
                            var contents = read.ReadToEnd();
                            // LoadXml parses the whole text at once, so a half-written file fails
                            // here and leads to another attempt from the start.
                            doc.LoadXml(contents);
                        }
                    }
                    retry = false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    if (count >= 10)
                    {
                        throw;
                    }
                }
                if (retry)
                {
                    if (count++ >= 10)
                    {
                        break;
                    }
                }
            }

            // SerializeXmlNode nests everything under the root element's name and prefixes XML
            // attributes with "@", which the "Attributes", "@Version", "Attr", "@name" and
            // "@value" mappings rely on, so the root element must be named Attributes for Root to
            // be filled.
            var info = JsonConvert.DeserializeObject<LastGameInfo>(JsonConvert.SerializeXmlNode(doc));
            info.Attributes.Items = info.Attributes.Items.Where(a => a.Name.StartsWith("Mission", StringComparison.InvariantCultureIgnoreCase)).ToList();
            var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            JsonConvert.SerializeObject(info, settings);
            using (var md5 = MD5.Create())
            {
                // The hash input is all event times, then all bloodline names, in timeline order;
                // times of 3:05 and 12:40 give "00:03:0500:12:40" before the names. Encoding.ASCII
                // turns non-ASCII characters into '?'.
                byte[] inputBytes = Encoding.ASCII.GetBytes(string.Join("", info.Events.Select(e => e.Timestamp.ToString())) + string.Join("", info.Events.Select(e => e.Player.BloodlineName)));
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                // The 16 hash bytes give 32 hex digits, which Guid.Parse accepts in the
                // unhyphenated format, so the same timeline yields the same ID.
                var idString = string.Join(string.Empty, hashBytes.Select(x => x.ToString("X2")));
                info.ID = Guid.Parse(idString);
            }
            return info;
        }

        public override int GetHashCode()
        {
            // Keeps the default reference-based hash, so two loads of one file hash differently
            // even though their IDs are equal.
            return base.GetHashCode();
        }

        public void Dispose()
        {
        }
    }
}
