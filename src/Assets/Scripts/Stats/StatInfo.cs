/*
 * Gives a stat's type and integer bounds, which cover the full int range by default.
 */
namespace Assets.Scripts.Stats
{
    public class StatInfo
    {
        public StatType Type;
        public int MinInt = int.MinValue;
        public int MaxInt = int.MaxValue;
    }
}
