/*
 * Each test loads attributes.xml from the test output directory through LastGameInfo.Load and
 * checks one part of the result: summary values, bosses, accolades, mission bag entries, teams and
 * players, the ordered timeline, JSON round trips and setters, and failure cases. LoadChanged
 * makes one-off variants of the sample by text replacement into a temporary file, so one changed
 * value can be tested without a second sample.
 */
using HuntShowdownStatsTracker.Lib;
using Newtonsoft.Json;
using Xunit;

namespace HuntShowdownStatsTracker.Tests
{
    /// <summary>
    /// One test a job, each through LastGameInfo.Load on the sample report.
    /// </summary>
    public class LastGameInfoTests
    {
        /// <summary>
        /// The path is resolved against the test assembly's directory, so the sample must be copied
        /// there at build.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "attributes.xml");

        /// <summary>
        /// Writes the sample with one piece of text replaced to a temporary file and loads it.
        /// </summary>
        private static LastGameInfo LoadChanged(string oldText, string newText)
        {
            // GetTempFileName creates an empty file, and the finally block deletes it whether Load
            // returns or throws.
            var path = Path.GetTempFileName();
            try
            {
                var xml = File.ReadAllText(Sample);
                // The test fails if the text to replace is absent, so Replace cannot quietly leave
                // the sample unchanged and make the check vacuous.
                Assert.Contains(oldText, xml);
                File.WriteAllText(path, xml.Replace(oldText, newText));
                return LastGameInfo.Load(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadKeepsMissionAttributesAndTakesTheIdFromTheTimeline()
        {
            var info = LastGameInfo.Load(Sample);

            // Serializing shows which attributes are stored: a mission attribute appears and
            // UnlockRank does not.
            var stored = JsonConvert.SerializeObject(info);
            Assert.Contains("MissionBagNumTeams", stored);
            Assert.DoesNotContain("UnlockRank", stored);
            // The ID is the same for the same file but changes when one timeline time moves from
            // 4:12 to 4:13, so it depends on the timeline.
            Assert.Equal(info.ID, LastGameInfo.Load(Sample).ID);
            Assert.NotEqual(info.ID, LoadChanged("~4:12", "~4:13").ID);
        }

        [Fact]
        public void SummaryValues()
        {
            var info = LastGameInfo.Load(Sample);

            Assert.Equal("37", info.Version);
            Assert.Equal(2, info.NumberOfTeams);
            Assert.Equal(2, info.NumberOfAccolades);
            Assert.Equal(2, info.NumberOfMissionBagEntries);
            Assert.False(info.IsQuickPlay);
            Assert.True(info.IsBountyHunt);
            Assert.True(info.IsHunterDead);
            Assert.True(info.IsFbeBonusEnabled);
            Assert.Equal(150, info.FbeHunterXpBonus);
            Assert.Equal(25, info.FbeGoldBonus);
        }

        [Fact]
        public void BossesFromTheirFlags()
        {
            var info = LastGameInfo.Load(Sample);

            // The sequence comparison checks order as well as names.
            Assert.Equal(new[] { "Butcher", "Assassin" }, info.Bosses.Select(b => b.Name));
        }

        [Fact]
        public void AccoladesByIndex()
        {
            var accolades = LastGameInfo.Load(Sample).Accolades!;

            Assert.Equal(2, accolades.Count);
            var second = accolades[1];
            // The properties are listed alphabetically and compared as boxed values, so each
            // expected literal must match in both type and position.
            Assert.Equal(new object?[] { 300, 40, "accolade_extraction", 0, 1, 0, 0, "@ui_accolade_extracted", 1, 10, 200, 60, 400 },
                new object?[] { second.BloodlineXP, second.Bounty, second.Category, second.EventPoints, second.Gems, second.GeneratedGems, second.Gold, second.Header, second.Hits, second.HunterPoints, second.HunterXP, second.Weighting, second.XP });
            Assert.Equal(20, accolades[0].Gold);
        }

        [Fact]
        public void MissionBagEntriesByIndex()
        {
            var entries = LastGameInfo.Load(Sample).Entries!;

            Assert.Equal(2, entries.Count);
            var second = entries[1];
            // Amount is an int while the descriptor and reward values stay strings, so 75 appears
            // in both forms.
            Assert.Equal(new object?[] { 75, "accolade_extraction", "extract", "1", "0", "2", "75", "@ui_mission_extract", "@ui_gold" },
                new object?[] { second.Amount, second.Category, second.DescriptorName, second.DescriptorScore, second.DescriptorType, second.Reward, second.RewardSize, second.UiName, second.UiName2 });
            Assert.Equal(2400, entries[0].Amount);
        }

        [Fact]
        public void TeamsWithTheirPlayers()
        {
            var teams = LastGameInfo.Load(Sample).Teams!;

            // The team numbers follow list order, and the first team is the player's own.
            Assert.Equal(new[] { 0, 1 }, teams.Select(t => t.No));
            Assert.True(teams[0].OwnTeam);
            Assert.True(teams[1].IsInvite);
            Assert.Equal(2855, teams[1].MMR);
            Assert.Equal(new[] { "Ada Crane", "Jonah Pike" }, teams[0].Players.Select(p => p.BloodlineName));
            var jonah = teams[0].Players[1];
            Assert.True(jonah.IsPartner && jonah.BountyPickedUp && jonah.TeamExtraction);
            Assert.Equal(2720, jonah.MMR);
            Assert.Equal("1002", jonah.ProfileID);
            // Silent Nell's keys stop after DownedByMe: the fields before are read, the rest keep defaults.
            var nell = teams[1].Players[1];
            Assert.Equal("Silent Nell", nell.BloodlineName);
            Assert.True(nell.BountyPickedUp && nell.DownedByMe);
            Assert.Equal(0, nell.MMR);
            Assert.Null(nell.ProfileID);
            Assert.False(nell.HasToolTips);
        }

        [Fact]
        public void TimelineFromBothTooltipFormsInTimeOrder()
        {
            var events = LastGameInfo.Load(Sample).Events;

            // Events from both tooltip forms are merged and sorted by time, so the 02:05 downing
            // comes first and the 14:02 extraction comes last.
            Assert.Equal(new[] { "02:05 DownedByMe Grim Reaper", "04:12 KilledByMe Grim Reaper", "06:31 BountyPickedUp Jonah Pike", "14:02 BountyExtracted Ada Crane" },
                events.Select(e => $"{e.Timestamp:mm\\:ss} {e.Event} {e.Player.BloodlineName}"));
        }

        [Fact]
        public void SetValuesAndStoredCopiesReplaceTheParsedOnes()
        {
            var info = LastGameInfo.Load(Sample);
            // The JSON round trip keeps the ID and all four collection counts.
            var copy = JsonConvert.DeserializeObject<LastGameInfo>(JsonConvert.SerializeObject(info))!;

            Assert.Equal(info.ID, copy.ID);
            Assert.Equal(new[] { 2, 2, 2, 4 }, new[] { copy.Teams!.Count, copy.Accolades!.Count, copy.Entries!.Count, copy.Events.Count });

            // Each setter replaces the parsed value, and the asserts below read it back.
            info.Version = "38";
            info.NumberOfTeams = 1;
            info.IsQuickPlay = true;
            info.Bosses = new List<Boss>();
            Assert.Equal("38", info.Version);
            Assert.Equal(1, info.NumberOfTeams);
            // After IsQuickPlay is set to true, IsBountyHunt reads false, although the sample
            // loads as a bounty hunt.
            Assert.False(info.IsBountyHunt);
            Assert.Empty(info.Bosses);
        }

        [Fact]
        public void ReportWithoutACountOrFileThrows()
        {
            // Renaming the team count key makes Load throw, and ThrowsAny accepts any exception
            // type, so the exact kind is left open.
            Assert.ThrowsAny<Exception>(() => LoadChanged("MissionBagNumTeams", "NumTeams"));
            // A path with no file behind it also throws.
            Assert.ThrowsAny<Exception>(() => LastGameInfo.Load(Path.Combine(AppContext.BaseDirectory, "missing.xml")));
        }
    }
}
