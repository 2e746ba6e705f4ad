/*
 * Forwards clicks on its left and right arrow buttons to the OnLeft and OnRight events, playing
 * the selection tick only when the matching event has a subscriber. Listeners are added in Start
 * and removed in OnDestroy, and unlike the bomb rotation arrows no mirroring is applied.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

using DarkTonic.MasterAudio;

public class NeedyKnobTouchUI : ModuleTouchUI {

    [SerializeField]
    private Button LeftArrow;
    [SerializeField]
    private Button RightArrow;

    public event Action OnLeft;
    public event Action OnRight;

    void Start()
    {
        LeftArrow.onClick.AddListener(HandleLeftClick);
        RightArrow.onClick.AddListener(HandleRightClick);
    }

    void OnDestroy()
    {
        LeftArrow.onClick.RemoveListener(HandleLeftClick);
        RightArrow.onClick.RemoveListener(HandleRightClick);
    }

    void HandleLeftClick()
    {
        if (OnLeft != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            OnLeft();
        }
    }

    void HandleRightClick()
    {
        if (OnRight != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            OnRight();
        }
    }
}
