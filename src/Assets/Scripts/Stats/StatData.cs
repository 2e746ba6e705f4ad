/*
 * Holds the integer value of one stat entry.
 */
namespace Assets.Scripts.Stats
{
    public class StatData
    {
        public int IntValue;
    }
}
