/*
 * Maps the root element's "@Version" attribute and its list of "Attr" child elements.
 */
using Newtonsoft.Json;

namespace HuntShowdownStatsTracker.Lib
{
    public class HuntAttributes
	{
		[JsonProperty("@Version")]
		public string? Version { get; set; }
		[JsonProperty("Attr")]
		public List<HuntAttribute>? AttributeList { get; set; }
	}
}
