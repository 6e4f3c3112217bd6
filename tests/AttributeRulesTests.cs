/*
 * Checks how a single HuntAttribute converts to bool and int through explicit casts, and how
 * AttributesCollection filters attributes and finds them by name.
 */
using HuntShowdownStatsTracker.Lib;
using Newtonsoft.Json;
using Xunit;

namespace HuntShowdownStatsTracker.Tests
{
    /// <summary>
    /// The attribute rules under every job: conversions of one value and lookups by name.
    /// </summary>
    public class AttributeRulesTests
    {
        /// <summary>
        /// Attributes are made as Load makes them, from their JSON form.
        /// </summary>
        private static HuntAttribute Attr(string name, string value)
        {
            // The dictionary is serialized and read back as a HuntAttribute, so the @name and
            // @value JSON mapping is exercised as well.
            return JsonConvert.DeserializeObject<HuntAttribute>(JsonConvert.SerializeObject(new Dictionary<string, string> { ["@name"] = name, ["@value"] = value }))!;
        }

        /// <summary>
        /// Only a case-insensitive true or 1 reads as true; other text such as yes gives false
        /// rather than an error.
        /// </summary>
        [Theory]
        [InlineData("tRUE", true)]
        [InlineData("1", true)]
        [InlineData("0", false)]
        [InlineData("yes", false)]
        public void BoolReading(string value, bool expected)
        {
            Assert.Equal(expected, (bool)Attr("MissionFlag", value));
        }

        /// <summary>
        /// Text that is not a whole number gives 0 rather than throwing.
        /// </summary>
        [Theory]
        [InlineData("42", 42)]
        [InlineData("4x", 0)]
        public void IntReading(string value, int expected)
        {
            Assert.Equal(expected, (int)Attr("MissionCount", value));
        }

        [Fact]
        public void CollectionKeepsMissionNamesAndLooksUpWithoutCase()
        {
            var attributes = new AttributesCollection(new List<HuntAttribute> { Attr("missionBagNumTeams", "3"), Attr("UnlockRank", "9") });

            Assert.Equal(3, (int)attributes["MISSIONBAGNUMTEAMS"]!);
            // UnlockRank is not kept, so it reads back as null, the same as a name that was never
            // added.
            Assert.Null(attributes["UnlockRank"]);
            Assert.Null(attributes["MissionBagNumEntries"]);
        }
    }
}
