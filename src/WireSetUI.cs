/*
 * Hides every button, then shows and configures the one at each wire's WireIndex, which must be
 * below Buttons.Count. Activation comes before Configure because a never-active button's Awake,
 * which creates the follower Configure uses, runs on activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class WireSetUI : ModuleTouchUI
{
    public List<WireSetButton> Buttons;

    public void ConfigureForComponent(List<SnippableWire> wires)
    {
        for (int i = 0; i < Buttons.Count; i++)
        {
            Buttons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < wires.Count; i++)
        {
            SnippableWire wire = wires[i];
            WireSetButton button = Buttons[wire.WireIndex];
            button.gameObject.SetActive(true);
            button.Configure(wire);
        }
    }
}
