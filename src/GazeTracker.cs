using UnityEngine;

public class GazeTracker : MonoBehaviour {
  public GazeControls GazeControls;
  private Selectable currentSelectable = null;
  
  public float RayRadius;

  // Update is called once per frame
  void Update() {
    // Runs every frame; a miss or a hit with no Selectable deselects at once, which drops even a
    // sticky selection.
    Ray rayPos = new Ray(this.transform.position, this.transform.forward);
    Debug.DrawRay(rayPos.origin, rayPos.direction);
    // Only colliders on layer 11 can be picked; anything else blocks nothing and is ignored.
    int layerMask = 1 << 11;
    Selectable newSelectable = null;
    RaycastHit hit;

    if (Physics.Raycast(rayPos, out hit, 100f, layerMask)) {
      if (hit.collider.gameObject.GetComponent<SelectableArea>() != null && hit.collider.gameObject.GetComponent<SelectableArea>().Selectable != null) {
        newSelectable = hit.collider.gameObject.GetComponent<SelectableArea>().Selectable;
      }
    }

    if (newSelectable == null) {
      currentSelectable = null;
      GazeControls.Deselect();
      return;
    }

    // Do nothing if the new selectable is the same as the current selectable.
    if (currentSelectable != null && newSelectable == currentSelectable) {
      return;
    }

    if (currentSelectable != newSelectable) {

      // If the pointer is sticky (ex: selectable holdable), then we "lock in" on the object so that small 
      // movements of the head don't cause us to deselect the object.
      bool stickyGazeMode = false;
      // Sticky hold only applies while the current selectable is sticky and the centre ray has
      // moved to a different selectable.
      if (currentSelectable != null && currentSelectable.StickyGaze) {
        // The four offset rays are shifted in world X and Y, not along the head's own axes, so the
        // hold area does not turn with the head.
        Ray rayPosDown = new Ray(new Vector3(this.transform.position.x, this.transform.position.y - RayRadius, this.transform.position.z), this.transform.forward);
        Ray rayPosLeft = new Ray(new Vector3(this.transform.position.x - RayRadius, this.transform.position.y, this.transform.position.z), this.transform.forward);
        Ray rayPosRight = new Ray(new Vector3(this.transform.position.x + RayRadius, this.transform.position.y, this.transform.position.z), this.transform.forward);
        Ray rayPosUp = new Ray(new Vector3(this.transform.position.x, this.transform.position.y + RayRadius, this.transform.position.z), this.transform.forward);

        Ray[] rayArray = { rayPosDown, rayPosLeft, rayPosRight, rayPosUp };

        // Check the other rays around the center and see if they hit the same thing the center ray did.
        foreach (Ray ray in rayArray) {
          Debug.DrawRay(ray.origin, ray.direction);
          if (Physics.Raycast(ray, out hit, 100f, layerMask)) {
            SelectableArea area = hit.collider.gameObject.GetComponent<SelectableArea>();
            if (area != null) {
              Selectable selectable = area.Selectable;
              if (selectable != null && selectable.StickyGaze) {
                // One matching offset ray is enough to keep the current selection and skip the
                // switch.
                if (selectable == currentSelectable && currentSelectable != null) {
                  stickyGazeMode = true;
                  break;
                }
              }
            }
          }
        }
      }
      
      if (stickyGazeMode) {
        return;
      }

      // If the Parent of our selectable is not the root, then we're trying to select a module.
      // This is not what we want to do - instead we want to select the thing on the module we were hitting, so
      // we do not update the selectable unless our parent is the root.
      Selectable newSelectableParent = newSelectable;
      bool isParentSelectable = false;
      // Walks up the Parent chain; the walk stops at null or at a selectable that is its own
      // parent, so a self-parented root ends the loop.
      do{
        if (newSelectableParent == KTInputManager.Instance.RootSelectable){
          isParentSelectable = true;
        }

        newSelectableParent = newSelectableParent.Parent;
      }while (newSelectableParent != null && newSelectableParent != newSelectableParent.Parent);

      // A target whose chain never reaches the root selectable is ignored and the previous
      // selection stays.
      if (isParentSelectable){
        currentSelectable = newSelectable;
        GazeControls.Select(currentSelectable);
      }
    }
  }

  

  /// <summary>
  /// Clears the stored selection too, so the next Update treats any hit as a new target.
  /// </summary>
  public void ClearSelection(){
    GazeControls.Deselect();
    currentSelectable = null;
  }
}
