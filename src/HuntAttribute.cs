/*
 * Holds one name and raw text value taken from XML attributes in JSON form, mapped from the
 * "@name" and "@value" keys, and converts the text on demand.
 */
using Newtonsoft.Json;

namespace HuntShowdownStatsTracker.Lib
{
    public class HuntAttribute
    {
		[JsonProperty("@name")]
		public string? Name { get; set; }
		[JsonProperty("@value")]
		private string? value { get; set; }

        public int ToInt()
        {
            int result = 0;
            int.TryParse(value, out result);
            return result;
        }
        /// <summary>
        /// "true" or "false" in any case parse directly; otherwise "1" gives true, and "0" or any
        /// other text gives false.
        /// </summary>
        public static implicit operator bool(HuntAttribute attr)
        {
            bool result = false;
            if (!bool.TryParse(attr.value, out result))
            {
                if(attr.value == "0" || attr.value == "1")
                {
                    return attr.value == "1";
                }
            }
            return result;
        }
        public static implicit operator int(HuntAttribute attr)
        {
            int result = 0;
            int.TryParse(attr.value, out result);
            return result;
        }
        public static implicit operator string(HuntAttribute attr)
        {
            return attr.value;
        }
    }
}
