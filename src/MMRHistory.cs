/*
 * Pairs a date with an MMR number as two plain properties over private fields, with no checks on
 * either value.
 */
namespace HuntShowdownStatsTracker.Lib
{
    public class MMRHistory
    {
        private DateTime date;
        private int mmr;

        public DateTime Date 
        { 
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        } 
        public int MMR 
        {
            get { 
                return mmr; 
            }
            set { 
                mmr = value;
            }
        }
    }
}
