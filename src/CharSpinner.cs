using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Index 0 is the up button, and any other index counts as down.
/// </summary>
public class CharSpinner : MonoBehaviour, IButtonParent
{
    // buttons that will change the char
    public KeypadButton UpButton;
    public KeypadButton DownButton;

    // where to output the (limited) options
    public TextMeshPro Display;

    // will loop through this char range
    public List<char> Options;

    // index of where we are in the char list
    int currentIndex;

    /// <summary>
    /// Performs all initialization to prepare the spinner for use.
    /// </summary>
    public void Init()
    {
        // reset
        currentIndex = 0;

        UpButton.ParentComponent = this;
        // ButtonDown treats index 0 as Previous, so the button named up steps backwards.
        UpButton.ButtonIndex = 0;
        UpButton.PunchAmplitudeModifier = 0.25f;

        DownButton.ParentComponent = this;
        DownButton.ButtonIndex = 1;
        DownButton.PunchAmplitudeModifier = 0.25f;
    }

    /// <summary>
    /// For testing; most initialization heavy stuff happens in the seed-safe Init call.
    /// </summary>
    void Start()
    {
        // Calling Init again resets the index to 0 but does not refresh the display.
        Init();
    }

    /// <summary>
    /// Steps the selection back one
    /// </summary>
    private void Previous()
    {
        // An empty or null option list leaves the index unchanged.
        if(Options == null || Options.Count <= 0)
        {
            return;
        }

        // The index wraps around; with 3 options, stepping back from 0 goes to 2.
        if (currentIndex == 0)
        {
            currentIndex = Options.Count - 1;
        }
        else
        {
            currentIndex--;
        }

        UpdateDisplay();
    }

    /// <summary>
    /// Steps the selection forward one
    /// </summary>
    private void Next()
    {
        if (Options == null || Options.Count <= 0)
        {
            return;
        }

        if (currentIndex == Options.Count - 1)
        {
            currentIndex = 0;
        }
        else
        {
            currentIndex++;
        }

        UpdateDisplay();
    }

    public char GetCurrentChar()
    {
        // This throws if Options is null or empty.
        return Options[currentIndex];
    }

    /// <summary>
    /// Updates the text display.
    /// </summary>
    public void UpdateDisplay()
    {
        if (Options != null && currentIndex < Options.Count)
        {
            Display.text = string.Empty + Options[currentIndex];
        }
    }

    public bool ButtonDown(int index)
    {
        if(index == 0)
        {
            Previous();
        }
        else
        {
            Next();
        }

        // False is returned for every button.
        return false;
    }

    public bool ButtonUp(int index)
    {
        return false;
    }

    /// <summary>
    /// Locking isn't applicable to this class
    /// </summary>
    public bool IsLocked()
    {
        return false;
    }
}
