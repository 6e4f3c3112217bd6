/*
 * Keeps only attributes whose name starts with "mission" in any case, and looks them up by
 * position or by name; a null list leaves Items null.
 */
using System.Linq;

namespace HuntShowdownStatsTracker.Lib
{
    public class AttributesCollection
    {
        public List<HuntAttribute>? Items;
        public AttributesCollection(List<HuntAttribute>? attributes)
        {
            if (attributes == null) return;
            this.Items = attributes.Where(a => a.Name.StartsWith("mission", StringComparison.InvariantCultureIgnoreCase)).ToList();
        }
        public HuntAttribute? this[int i]
        {
            get { 
                return this.Items[i];
            }
            set
            {
                this.Items[i] = value;
            }
        }
        public HuntAttribute? this[string s]
        {
            get
            {
                // Returns the first name match ignoring case, or null when nothing matches.
                return this.Items.FirstOrDefault(a => a.Name.Equals(s, StringComparison.InvariantCultureIgnoreCase));
            }
        }

    }
}
