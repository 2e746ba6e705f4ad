/*
 * How a round ended: defused, or exploded from strikes or time.
 */
namespace Assets.Scripts.Records
{
    public enum GameResultEnum
    {
        Defused,
        ExplodedDueToStrikes,
        ExplodedDueToTime
    }
}
