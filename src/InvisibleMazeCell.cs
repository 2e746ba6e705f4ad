using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class InvisibleMazeCell : MonoBehaviour
{

    public GameObject WallPrefab;
    public GameObject PlayerIndicator;
    public GameObject Identifier1;
    public GameObject Identifier2;
    public GameObject Goal;

    GameObject manualWalls;
    GameObject hiddenWalls;
    GameObject topWall;
    GameObject leftWall;
    GameObject bottomWall;
    GameObject rightWall;

    MazeCell cell;
    bool useHidden;
    float wallsDim;

    bool alwaysShowing;
    protected enum WallPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    ///  Initializes the cell with appropriate walls.
    /// </summary>
    public void Init(MazeCell mazeCell, int previousIndicatorCount, bool useHidden)
    {

        Goal.SetActive(false);

        //reset
        cell = mazeCell;
        this.useHidden = useHidden;
        manualWalls = new GameObject("Walls");
        manualWalls.transform.parent = transform;
        manualWalls.transform.localPosition = Vector3.zero;

        // Walls are built at 1/60 scale, and positions are multiplied by the same factor in
        // CreateWall.
        wallsDim = 1.0f/60.0f;
        manualWalls.transform.localScale = new Vector3(wallsDim, wallsDim, wallsDim);
        manualWalls.transform.localRotation = Quaternion.identity;

        hiddenWalls = new GameObject("HiddenWalls");
        hiddenWalls.transform.parent = transform;
        hiddenWalls.transform.localPosition = Vector3.zero;

        hiddenWalls.transform.localScale = new Vector3(wallsDim, wallsDim, wallsDim);
        hiddenWalls.transform.localRotation = Quaternion.identity;

        // disable some stuff
        if (cell.IsIdentifier && previousIndicatorCount < 1)
        {
            Identifier1.SetActive(true);
        }
        else
        {
            Destroy(Identifier1);
        }

        if (cell.IsIdentifier && previousIndicatorCount > 0)
        {
            Identifier2.SetActive(true);
        }
        else
        {
            Destroy(Identifier2);
        }

        // hide the walls by default
        Destroy(manualWalls);
        // Both wall containers are destroyed right after they are made, so these fields point to
        // destroyed objects from here on.
        Destroy(hiddenWalls);
    }


    protected GameObject CreateWall(BombGame.Direction wallPosition)
    {
        // create the wall from the prefab
        
        GameObject wall = Instantiate(WallPrefab);

        // parent off this cell
        wall.transform.parent = this.transform;

        // scale and position it accordingly
        switch (wallPosition)
        {
            case BombGame.Direction.Up:
                wall.transform.localScale = new Vector3(wallsDim, wall.transform.localScale.y, wall.transform.localScale.z);
                // An up wall is pushed against the +z edge of the cell by half its depth, and a
                // down wall against -z.
                wall.transform.localPosition = new Vector3(0f, 0f, 0.5f - (wall.transform.localScale.z / 2.0f));

                break;
            case BombGame.Direction.Down:
                wall.transform.localScale = new Vector3(wallsDim, wall.transform.localScale.y, wall.transform.localScale.z);
                wall.transform.localPosition = new Vector3(0f, 0f, -0.5f + (wall.transform.localScale.z / 2.0f));

                break;
            case BombGame.Direction.Left:
                wall.transform.localScale = new Vector3(wall.transform.localScale.x, wall.transform.localScale.y, wallsDim);
                wall.transform.localPosition = new Vector3(wall.transform.localScale.x / 2.0f - 0.5f, 0f, 0f);

                break;
            case BombGame.Direction.Right:
                wall.transform.localScale = new Vector3(wall.transform.localScale.x, wall.transform.localScale.y, wallsDim);
                // A right wall sits at x/2 + 0.5, which is not a mirror of the left wall's x/2 -
                // 0.5.
                wall.transform.localPosition = new Vector3(wall.transform.localScale.x / 2.0f + 0.5f, 0f, 0f);
                break;
        }
        // accomodate for global zooming out
        wall.transform.localPosition = wall.transform.localPosition * wallsDim;
        wall.transform.localRotation = Quaternion.identity;

        // prepare for selection
        wall.SetActive(true);

        // since we're already instantiating a new object, copy the collider over and destroy this one
        // note that this doesn't work if the GameObject passed is actually a prefab.
        GameObject holder = wall.transform.GetChild(0).gameObject;
        // The first child is moved under this cell before the clone is destroyed, so only the
        // child stays in the scene.
        holder.transform.parent = wall.transform.parent;
        Destroy(wall);
  
        // The returned reference is to the clone that has just been destroyed.
        return wall;
    }

    /// <summary>
    /// Selects the cell, showing the player indicator and hiding the main cell.
    /// </summary>
    public void Select()
    {
        PlayerIndicator.SetActive(true);
        GetComponent<Renderer>().enabled = false;
        // The indicator jumps to this cell in world space.
        PlayerIndicator.transform.position = transform.position;

        // show walls if needed
        if (useHidden)
        {
            // If useHidden is true, hiddenWalls was already destroyed in Init.
            hiddenWalls.SetActive(true);
        }
    }

    /// <summary>
    /// Deselects the cell, reverse of Select.
    /// </summary>
    public void Deselect()
    {
        PlayerIndicator.SetActive(false);
        GetComponent<Renderer>().enabled = true;
    }

    /// <summary>
    /// Goal setter
    /// </summary>
    public void SetGoal(bool isGoal)
    {
        if (isGoal)
        {
            GetComponent<Renderer>().enabled = false;
            Goal.SetActive(true);
        }
        else
        {
            // Goal is destroyed, not hidden, so SetGoal(true) cannot be used on this cell
            // afterwards.
            Destroy(Goal);
        }
    }

    /// <summary>
    /// Enables wall hiding and optional, asynchronous coroutine
    /// </summary>
    /// <param name="duration"></param>
    public void ShowWalls(float duration, BombGame.Direction direction)
    {
        CreateWall(direction);

        // show wall and hide after this duration, if > -1
        if(duration > -1.0f)
        {
            StartCoroutine(HideWalls(duration));
        }
        else
        {
            alwaysShowing = true;
        }
        
    }

    /// <summary>
    /// Coroutine that waits for the given duration unless walls are always shown.
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator HideWalls(float duration)
    {

        // in case we're always showing walls
        if (!alwaysShowing)
        {
            yield return new WaitForSeconds(duration);
        }

    }

}
