using Assets.Scripts.Menu.ControlsTutorial;
using Assets.Scripts.Platform;

using UnityEngine;

public class DaydreamTutorialController : TutorialController
{
    void Start()
    {
        // Registers the component on the three-degree-of-freedom controls object, not necessarily
        // this one.
        AbstractPlatformUtil.Instance.PlayerController.TutorialController = KTInputManager.Instance.ThreeDOFControls.GetComponent<DaydreamTutorialController>();
    }

    //Overrides
    public override bool GetVisible()
    {
        // Always reports visible so callers never try to show it.
        return true;
    }

    public override void SetVisible(bool value)
    {
        //This control should always be visible when daydream is active, so ignore
    }
}
