/*
 * Moves the maze marker one cell per step. Each step reruns a depth-first search from the current
 * cell to the goal over the cell grid, takes only the first move of the path it finds, and presses
 * the matching arrow button. The strike step instead presses a randomly chosen arrow that differs
 * from that move. Steps on an inactive maze do nothing.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class MazeSolver : AbstractSolver
    {
        public MazeSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.Maze) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            // Only an active maze is ready; both steps also check IsActive and do nothing
            // otherwise.
            return component.IsActive;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            InvisibleWallsComponent maze = (InvisibleWallsComponent)component;
            if (maze.IsActive)
            {
                Vector2 currentPos = new Vector2(maze.CurrentCell.X, maze.CurrentCell.Y);
                Vector2 goalPos = new Vector2(maze.GoalCell.X, maze.GoalCell.Y);

                System.Collections.Generic.List<Vector2> visitedCells = new System.Collections.Generic.List<Vector2>();
                System.Collections.Generic.Stack<BombGame.Direction> foundPath = new System.Collections.Generic.Stack<BombGame.Direction>();
                // visitedCells and foundPath start empty on each step and are filled by the
                // recursion. The path is the first one found when neighbours are tried in Left,
                // Right, Down, Up order, which is not always the shortest.
                DepthFirstSearch(currentPos, goalPos, visitedCells, foundPath, maze);
                // The top of the stack is the move out of the current cell, because each level of
                // the recursion pushes its direction only after its deeper call succeeds.
                BombGame.Direction dir = foundPath.Pop();
                Selectable desiredSelectable = null;
                // Buttons is indexed Up 0, Left 1, Right 2, Down 3.
                switch (dir)
                {
                    case BombGame.Direction.Left:
                        desiredSelectable = maze.Buttons[1].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Right:
                        desiredSelectable = maze.Buttons[2].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Up:
                        desiredSelectable = maze.Buttons[0].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Down:
                        desiredSelectable = maze.Buttons[3].GetComponent<Selectable>();
                        break;
                }
                yield return defuseBot.ChangeToAndSelect(desiredSelectable);
            }
        }

        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            InvisibleWallsComponent maze = (InvisibleWallsComponent)component;
            if (maze.IsActive)
            {
                Vector2 currentPos = new Vector2(maze.CurrentCell.X, maze.CurrentCell.Y);
                Vector2 goalPos = new Vector2(maze.GoalCell.X, maze.GoalCell.Y);

                System.Collections.Generic.List<Vector2> visitedCells = new System.Collections.Generic.List<Vector2>();
                System.Collections.Generic.Stack<BombGame.Direction> foundPath = new System.Collections.Generic.Stack<BombGame.Direction>();
                DepthFirstSearch(currentPos, goalPos, visitedCells, foundPath, maze);
                BombGame.Direction dir = foundPath.Pop();

                // Get the Strike version of this direction
                int newDirection = (int)dir;
                newDirection += UnityEngine.Random.Range(1, 4); // 1,2,3
                if (newDirection > 3)
                    newDirection -= 4;
                dir = (BombGame.Direction)newDirection;

                Selectable desiredSelectable = null;
                switch (dir)
                {
                    case BombGame.Direction.Left:
                        desiredSelectable = maze.Buttons[1].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Right:
                        desiredSelectable = maze.Buttons[2].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Up:
                        desiredSelectable = maze.Buttons[0].GetComponent<Selectable>();
                        break;
                    case BombGame.Direction.Down:
                        desiredSelectable = maze.Buttons[3].GetComponent<Selectable>();
                        break;
                }
                yield return defuseBot.ChangeToAndSelect(desiredSelectable);
            }
        }

        /**
         * Uses depth-first tree traversal to solve the maze
         */
        protected bool DepthFirstSearch(Vector2 startPos, Vector2 goalPos, System.Collections.Generic.List<Vector2> visitedCells, System.Collections.Generic.Stack<BombGame.Direction> foundPath, InvisibleWallsComponent mazeComponent)
        {
            // if we start on the end position, stop
            if (startPos == goalPos)
            {
                // Reaching the goal ends the search with success, and the caller's level pushes
                // the move that led here.
                visitedCells.Add(startPos);
                return true;
            }

            // visitedCells is shared across the whole search, so a cell explored once, even on a
            // dead-end branch, is never entered again; this also stops the search from looping.
            if (visitedCells.Contains(startPos))
            {
                return false;
            }
            else
            {
                visitedCells.Add(startPos);
                // Offsets and directions pair by index: x-1 is Left, x+1 Right, y+1 Down and y-1
                // Up, with x indexing the outer CellGrid list and y the inner one.
                Vector2[] validPositions = new Vector2[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, -1) };
                BombGame.Direction[] correspondingDirection = new BombGame.Direction[] { BombGame.Direction.Left, BombGame.Direction.Right, BombGame.Direction.Down, BombGame.Direction.Up };

                for (int i = 0; i < validPositions.Length; i++)
                {
                    Vector2 deltaPos = validPositions[i];
                    BombGame.Direction correspondingDir = correspondingDirection[i];
                    Vector2 newPos = startPos + deltaPos;
                    // The y bound uses the first column's length for every column, so the grid is
                    // treated as rectangular.
                    if (newPos.x >= 0 && newPos.x < mazeComponent.Maze.CellGrid.Count && newPos.y >= 0 && newPos.y < mazeComponent.Maze.CellGrid[0].Count && !visitedCells.Contains(newPos))
                    {
                        MazeCell mazeCell = mazeComponent.Maze.CellGrid[(int)startPos.x][(int)startPos.y];
                        MazeCell nextCell = mazeComponent.Maze.CellGrid[(int)newPos.x][(int)newPos.y];
                        bool blocked = MazeCell.WallBetween(mazeCell, nextCell, false);
                        if (!blocked)
                        {
                            bool recurse = DepthFirstSearch(newPos, goalPos, visitedCells, foundPath, mazeComponent);
                            if (recurse)
                            {
                                // For a path of Right then Down, the deeper call pushes Down first
                                // and this level then pushes Right on top, so Pop returns Right.
                                foundPath.Push(correspondingDir);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;

        }
    }
}
