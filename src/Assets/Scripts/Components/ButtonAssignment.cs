using System;
using UnityEngine;

namespace Assets.Scripts.Components
{ 
/// <summary>
/// Represents a keypad button that is designed as a correct response to
/// a big button solve or strike information.
/// </summary>
[Serializable]
public class ButtonAssignment
{
        /// <summary>
        /// The button index required
        /// </summary>
    public int Index;                                            // index of the button
        /// <summary>
        /// The backing KeypadButton
        /// </summary>
    public KeypadButton KeypadButton;
}
}
