/*
 * Declares named InControl player actions for defusing: four selection directions, four rotation
 * directions, and single buttons for select, deselect, look-around, inspect and menu. The
 * constructor only creates the actions, and nothing is bound until a caller adds bindings, as
 * GamepadControls.Start does. Each set of four directions is also combined into a two-axis action,
 * so callers can read X and Y like a stick.
 */
using InControl;

namespace Assets.Scripts.Input
{
    public class DefuserActions : PlayerActionSet
    {
        public PlayerAction ChangeSelectionLeft;
        public PlayerAction ChangeSelectionRight;
        public PlayerAction ChangeSelectionUp;
        public PlayerAction ChangeSelectionDown;
        public PlayerTwoAxisAction ChangeSelection;

        public PlayerAction RotateLeft;
        public PlayerAction RotateRight;
        public PlayerAction RotateUp;
        public PlayerAction RotateDown;
        public PlayerTwoAxisAction Rotate;

        public PlayerAction Select;
        public PlayerAction Deselect;
        public PlayerAction LookAroundToggle;
        public PlayerAction InspectToggle;
        public PlayerAction Menu;

        public DefuserActions()
        {
            ChangeSelectionLeft = CreatePlayerAction("Change Selection Left");
            ChangeSelectionRight = CreatePlayerAction("Change Selection Right");
            ChangeSelectionUp = CreatePlayerAction("Change Selection Up");
            ChangeSelectionDown = CreatePlayerAction("Change Selection Down");
            // The arguments are negative X, positive X, negative Y, positive Y, so Down yields
            // negative Y and Up positive Y. Rotate below uses the same order.
            ChangeSelection = CreateTwoAxisPlayerAction(ChangeSelectionLeft, ChangeSelectionRight, ChangeSelectionDown, ChangeSelectionUp);

            RotateLeft = CreatePlayerAction("Rotate Left");
            RotateRight = CreatePlayerAction("Rotate Right");
            RotateUp = CreatePlayerAction("Rotate Up");
            RotateDown = CreatePlayerAction("Rotate Down");
            Rotate = CreateTwoAxisPlayerAction(RotateLeft, RotateRight, RotateDown, RotateUp);

            Select = CreatePlayerAction("Select");
            Deselect = CreatePlayerAction("Deselect");
            LookAroundToggle = CreatePlayerAction("Look Around Toggle");
            InspectToggle = CreatePlayerAction("Inspect Toggle");
            Menu = CreatePlayerAction("Menu");
        }
    }
}
