/*
 * Pairs an achievement type with a stat key and an integer value.
 */
namespace Assets.Scripts.Stats
{
    public class AchievementInfo
    {
        public AchievementType Type;
        public string Stat;
        public int StatUnlockValue;
    }
}
