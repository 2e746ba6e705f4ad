/*
 * Groups the six arrow positions that BombRotationUI.SetButtonPositions reads; each must be set
 * before that call.
 */
using UnityEngine;

public class RotationButtonPositions
{
    public ButtonPosition Up { get; set; }
    public ButtonPosition Down { get; set; }
    public ButtonPosition Left { get; set; }
    public ButtonPosition Right { get; set; }
    public ButtonPosition RollLeft { get; set; }
    public ButtonPosition RollRight { get; set; }
}
