/*
 * Runs a six-by-six maze module where the player moves a marker with four direction buttons and
 * the walls stay hidden until bumped. Awake keeps either the touch or the default layout and lets
 * it fill Buttons. It then takes a maze from the rule set, picks start and goal cells, and clones
 * CellProto into a grid of InvisibleMazeCell views under Background. A press flows from
 * KeypadButton through ButtonDown and HandleDirection into MoveToCell. MoveToCell strikes on a
 * wall, passes on reaching the goal, and otherwise moves the selection. CurrentCell and GoalCell
 * are MazeCell objects from Maze, while Cells holds the matching views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Random = UnityEngine.Random;
using Assets.Scripts.Records;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using Assets.Scripts.Components;

public class InvisibleWallsComponent : BombComponent, IButtonParent {

    public GameObject Background;
    public InvisibleMazeCell CellProto;
    /// <summary>
    /// Views indexed [x][y]; each inner list is one column of MAX_CELLS cells, filled by InitCells.
    /// </summary>
    public List<List<InvisibleMazeCell>> Cells;
    public Stack<InvisibleMazeCell> cellPath;

    /// <summary>
    /// Filled by index by the active layout's Init, so its size must already cover every
    /// ButtonAssignment index; each button's position in this list becomes its ButtonIndex.
    /// </summary>
    public List<KeypadButton> Buttons;

    [HideInInspector]
    public InvisibleWallsLayout CurrentLayout;

    public InvisibleWallsLayout TouchLayout;
    public InvisibleWallsLayout DefaultLayout;

    /// <summary>
    /// Passed both to each cell's Init and to MazeCell.WallBetween, so the cell views and the wall
    /// test use the same setting.
    /// </summary>
    bool useHidden = false;

    private const int MAX_CELLS = 6;

    private const float MARGIN = 0.1f;

    public Maze Maze { get; protected set; }

    public MazeCell CurrentCell { get; protected set; }

    public MazeCell GoalCell { get; protected set; }

    protected override void Awake() {
        base.Awake();
        ComponentType = ComponentTypeEnum.Maze;

        // Only one layout survives: the other is destroyed, and the kept one assigns Buttons and
        // then calls InitButtons from its Init.
        if( KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch) {
            CurrentLayout = TouchLayout;
            Destroy( DefaultLayout.gameObject);
        } else {
            CurrentLayout = DefaultLayout;
            Destroy( TouchLayout.gameObject);
        }
        CurrentLayout.Init();
        cellPath = new Stack<InvisibleMazeCell>();

        //if the scene manager exists, get the maze from the maze rule set
        if (SceneManager.Instance != null)
        {
            Maze = RuleManager.Instance.MazeRuleSet.GetRandomMaze();
        }
       
        // InitState must run before InitCells, because InitCells reads GoalCell to mark the goal
        // view; CellProto is destroyed only after all clones exist.
        InitState();
        InitCells();
        Destroy(CellProto.gameObject);
    }

    protected override void Start() {
        base.Start();
        // Background and the on screen stay hidden until Activate, so the grid cannot be seen
        // before the module is live.
        Background.SetActive( false);
        CurrentLayout.ScreenOn.SetActive( false);
        CurrentLayout.ScreenOff.SetActive( true);
    }

    public void InitButtons() {
        for( int i = 0; i < Buttons.Count; i++) {
            Buttons[i].ParentComponent = this;
            Buttons[i].ButtonIndex = i;
        }
    }

    /// <summary>
    /// Redraws the goal until it lies outside the 3x3 block around the start. For start (2,3), goal
    /// (3,4) is rejected because both differences are 1, while (4,3) is kept. The start and goal
    /// therefore never coincide.
    /// </summary>
    void InitState() {
        CurrentCell = GetRandomCell();
        GoalCell = GetRandomCell();

        while( Mathf.Abs( GoalCell.X - CurrentCell.X) <= 1 && Mathf.Abs( GoalCell.Y - CurrentCell.Y) <= 1) {
            GoalCell = GetRandomCell();
        }
    }

    MazeCell GetRandomCell() {
        return Maze.GetCell( Random.Range( 0, MAX_CELLS), Random.Range( 0, MAX_CELLS));
    }

    void InitCells() {
        float width = Background.GetComponent<BoxCollider>().size.x;
        float height = Background.GetComponent<BoxCollider>().size.y;
        float depth = Background.GetComponent<BoxCollider>().size.z;

        // Cells are square and sized from the width alone; MARGIN leaves 90% of the width for six
        // cells, so a width of 1 gives cellSize 0.15. Padding of 0.05 on each side starts the grid
        // at -0.45 of the width and depth.
        float cellSize = ((1 - MARGIN) * width) / MAX_CELLS;
        var padding = 0.05f;
        Vector3 offset = new Vector3(( -0.5f + padding) * width, ( 0f) * height, ( -0.5f + padding) * depth);


        int identifier = 0;
        Cells = new List<List<InvisibleMazeCell>>();
        for( int x = 0; x < MAX_CELLS; x++) {
            List<InvisibleMazeCell> newRow = new List<InvisibleMazeCell>();
            Cells.Add( newRow);

            for( int y = 0; y < MAX_CELLS; y++) {
                // X grows to the right, while y is flipped so that row 0 lies at the far end of z.
                // With width 1, cell (0,0) sits at x = -0.45 + 0.075 = -0.375 and z = -0.45 +
                // 5*0.15 + 0.075 = 0.375.
                Vector3 pos = new Vector3( offset.x + x * cellSize + cellSize / 2f, 
                    offset.y, 
                    offset.z + ( MAX_CELLS - y - 1) * cellSize + cellSize / 2f);

                InvisibleMazeCell cell = Instantiate( CellProto, Vector3.zero, Quaternion.identity);

                //set cell's parent to background object
                cell.transform.parent = Background.transform;

                //set the position of cell
                cell.transform.localPosition = pos;

                //set cell's rotation to zero
                cell.transform.localRotation = Quaternion.identity;

                //make cell visible and active
                cell.gameObject.SetActive( true);

                MazeCell mazeCell = Maze.GetCell( x, y);
                cell.Init( mazeCell, identifier, useHidden);

                if ( x == GoalCell.X && y == GoalCell.Y) {
                    cell.SetGoal( true);
                } else {
                    cell.SetGoal( false);
                }

                // Counted after Init, so each identifier cell receives the number of identifier
                // cells before it in column-by-column order, the first getting 0.
                if( mazeCell.IsIdentifier) {
                    identifier++;
                }

                newRow.Add( cell);
            }
        }

    }

    /// <summary>
    /// Activate the InvisibleWallsComponent.
    /// </summary>
    [ContextMenu("Test Activate")]
    public override void Activate() {
        base.Activate();
        Background.SetActive( true);
        //swap status screens
        CurrentLayout.ScreenOn.SetActive( true);
        CurrentLayout.ScreenOff.SetActive( false);
        //activate the first cell
        Cells[CurrentCell.X][CurrentCell.Y].Select();
    }

    public void HandleDirection( BombGame.Direction direction) {
        switch( direction) {
            case BombGame.Direction.Up:
                // Up lowers Y and Down raises it, matching the flipped row placement in InitCells.
                MoveToCell( CurrentCell.X, CurrentCell.Y - 1, direction);
                break;
            case BombGame.Direction.Down:
                MoveToCell( CurrentCell.X, CurrentCell.Y + 1, direction);
                break;
            case BombGame.Direction.Left:
                MoveToCell( CurrentCell.X - 1, CurrentCell.Y, direction);
                break;
            case BombGame.Direction.Right:
                MoveToCell( CurrentCell.X + 1, CurrentCell.Y, direction);
                break;
            default:
                break;
        }
    }

    void MoveToCell( int x, int y, BombGame.Direction direction) {
        // Once solved, further presses do nothing.
        if( IsSolved) {
            return;
        }

        logger.DebugFormat( "Attempted move {0},{1} to {2},{3}", CurrentCell.X, CurrentCell.Y, x, y);

        //Check to see if we have gone out of bounds, return without doing anything if we did
        if( x < 0 || x >= MAX_CELLS || y < 0 || y >= MAX_CELLS) {
            // Moving off the grid is ignored and gives no strike.
            return;
        }

        // A wall reveals that side of the current cell, strikes, and leaves the position
        // unchanged; otherwise the old view is deselected and CurrentCell advances.
        if( MazeCell.WallBetween( CurrentCell, Maze.GetCell( x, y), useHidden)) {
            Cells[CurrentCell.X][CurrentCell.Y].ShowWalls( -1f, direction);
            logger.Debug( "Hit wall");
            HandleStrike( InteractionTypeEnum.PushButton);
        } else {
            Cells[CurrentCell.X][CurrentCell.Y].Deselect();
            CurrentCell = Maze.GetCell( x, y);

            // Reaching the goal passes the module without selecting the goal view.
            if( CurrentCell == GoalCell) {
                HandlePass();
            } else {
                //sets the new cell's material to the selected cell material
                Cells[x][y].Select();
            }
        }
    }

    public bool ButtonDown(int index)
    {
        // Maps index 0 to Up, 1 to Left, 2 to Right and 3 to Down; any other index stays None,
        // which HandleDirection ignores.
        BombGame.Direction direction = BombGame.Direction.None;
        switch (index)
        {
            case 0:
                direction = BombGame.Direction.Up;
                break;

            case 1:
                direction = BombGame.Direction.Left;
                break;

            case 2:
                direction = BombGame.Direction.Right;
                break;

            case 3:
                direction = BombGame.Direction.Down;
                break;

            default:
                break;
        }
        HandleDirection(direction);
        // Returning false keeps the button from staying down, so KeypadButton releases it and runs
        // its wrong-flash LED routine, which shows only if LED objects are set.
        return false;
    }
    public bool ButtonUp(int index)
    {
        return false;
    }

    public bool IsLocked()
    {
        // Buttons ignore input once the bomb has detonated.
        return Bomb.HasDetonated;
    }
}
