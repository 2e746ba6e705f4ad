/*
 * Raises OnBack with empty EventArgs whenever the Back button is clicked; destruction drops all
 * subscribers and the button listener.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class BackUI : AbstractUI
{
    public Button Back;

    public event EventHandler OnBack;

    void Start()
    {
        Back.onClick.AddListener(HandleBackClick);
    }

    void OnDestroy()
    {
        OnBack = null;
        Back.onClick.RemoveListener(HandleBackClick);
    }

    void HandleBackClick()
    {
        if (OnBack != null)
        {
            OnBack(this, new EventArgs());
        }
    }
}
