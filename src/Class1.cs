/*
 * Declares an empty public class with no members or behaviour.
 */
namespace HuntShowdownStatsTracker.Lib
{
    public class Class1
    {
    }
}
