/*
 * Declares the named actions the interactive manual reads each frame and creates them in the
 * constructor. The four selection directions and the four pan directions are each paired into a
 * two-axis action. No bindings or device are set here, so a caller must add both before any action
 * reports input.
 */
using InControl;

namespace Assets.Scripts.Input
{
    public class InteractiveManualActions : PlayerActionSet
    {
        public PlayerAction ChangeSelectionLeft;
        public PlayerAction ChangeSelectionRight;
        public PlayerAction ChangeSelectionUp;
        public PlayerAction ChangeSelectionDown;
        public PlayerTwoAxisAction ChangeSelection;

        public PlayerAction PreviousPage;
        public PlayerAction NextPage;
        public PlayerAction Select;
        public PlayerAction Deselect;
        public PlayerAction ZoomIn;
        public PlayerAction ZoomOut;
        public PlayerAction PanLeft;
        public PlayerAction PanRight;
        public PlayerAction PanUp;
        public PlayerAction PanDown;
        public PlayerTwoAxisAction Pan;
        public PlayerAction ToggleSideBySideView;
        public PlayerAction ToggleHelp;

        public InteractiveManualActions() : base()
        {
            ChangeSelectionLeft = CreatePlayerAction("Change Selection Left");
            ChangeSelectionRight = CreatePlayerAction("Change Selection Right");
            ChangeSelectionUp = CreatePlayerAction("Change Selection Up");
            ChangeSelectionDown = CreatePlayerAction("Change Selection Down");
            // InControl takes the sides in the order negative X, positive X, negative Y, positive
            // Y, so Left and Down produce negative X and Y values.
            ChangeSelection = CreateTwoAxisPlayerAction(
                ChangeSelectionLeft,
                ChangeSelectionRight,
                ChangeSelectionDown,
                ChangeSelectionUp);

            PreviousPage = CreatePlayerAction("Previous Page");
            NextPage = CreatePlayerAction("Next Page");
            Select = CreatePlayerAction("Select");
            Deselect = CreatePlayerAction("Deselect");
            ZoomIn = CreatePlayerAction("Zoom In");
            ZoomOut = CreatePlayerAction("Zoom Out");
            PanLeft = CreatePlayerAction("Pan Left");
            PanRight = CreatePlayerAction("Pan Right");
            PanUp = CreatePlayerAction("Pan Up");
            PanDown = CreatePlayerAction("Pan Down");
            // This uses the same order as ChangeSelection, so PanDown drives negative Y, which
            // InteractiveManualControls negates before panning.
            Pan = CreateTwoAxisPlayerAction(
                PanLeft,
                PanRight,
                PanDown,
                PanUp);
            ToggleSideBySideView = CreatePlayerAction("Toggle SideBySide View");
            ToggleHelp = CreatePlayerAction("Toggle Help");
        }
    }
}
