namespace Assets.Scripts.Stats
{
    public enum AchievementType
    {
        /// <summary>
        /// Unlocked when its stat reaches the unlock value.
        /// </summary>
        StatValue
    }
}
