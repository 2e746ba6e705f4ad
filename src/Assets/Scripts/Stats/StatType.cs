/*
 * Kinds of value a stat can hold; only integers are declared.
 */
namespace Assets.Scripts.Stats
{
    public enum StatType
    {
        Int
    }
}
