/*
 * Runs a keypad module where the keypad rule set judges each press and the module passes once
 * every button has been accepted. Awake draws a list index and symbols from the rule set. It gives
 * each button its symbol value, symbol image term, parent and index, then logs the labels.
 * ButtonDown raises the keypad push event and asks the rule set whether the press is correct. It
 * then either reports the button as held down or gives a strike.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Events;
using Assets.Scripts.Rules;
using Assets.Scripts.Records;
using Assets.Scripts.Missions;

public class KeypadComponent : BombComponent, IButtonParent
{
    public int pListIndex { get; protected set; }

    public KeypadButton[] buttons;

    public Texture[] SymbolTextures;

    public Color SymbolColor = Color.white;

    protected override void Awake()
    {
        base.Awake();
        ComponentType = ComponentTypeEnum.Keypad;

        pListIndex = RuleManager.Instance.KeypadRuleSet.GetPListIndex();

        List<string> symbols = RuleManager.Instance.KeypadRuleSet.GetSymbols(pListIndex, 4);

        for( int i = 0; i < buttons.Length; i++) {
            KeypadButton button = buttons[i];
            button.SetValue( symbols[i]);
            // Reading Renderer.material gives this renderer its own material instance, which is
            // then registered with InstanceDestroyer together with the image object.
            Material buttonMaterial = button.SymbolImage.GetComponent<Renderer>().material;
            button.SymbolImage.GetComponent<Renderer>().material = buttonMaterial;
            InstanceDestroyer.AddObjectToDestroy( button.SymbolImage.gameObject, buttonMaterial);
            Localization.SetTerm( SymbolPool.GetTermForSymbol( symbols[i]), button.SymbolImage.gameObject);
            button.ParentComponent = this;
            button.ButtonIndex = i;
        }

        // Logs buttons 0 to 3, so the array needs at least four entries.
        logger.InfoFormat("Symbols selected: \"{0}\", \"{1}\", \"{2}\", \"{3}\"",
            buttons[0].Text.text,
            buttons[1].Text.text,
            buttons[2].Text.text,
            buttons[3].Text.text);
    }

    public override void BatchComplete() {
        base.BatchComplete();
        buttons[0].SymbolImage.GetComponent<Renderer>().sharedMaterial.color = SymbolColor;
    }

    // Begin BombComponent Implementation.
    public bool ButtonDown(int index)
    {
        KeypadButton button = buttons[index];
        // An already accepted button is not judged again.
        if (button.IsStayingDown)
        {
            return false;
        }

        if (BombComponentEvents.OnKeypadButtonPushed != null)
        {
            BombComponentEvents.OnKeypadButtonPushed.Invoke(this, button);
        }

        bool isCorrect = RuleManager.Instance.KeypadRuleSet.ButtonPushed( pListIndex, index, buttons);

        if (isCorrect)
        {
            //Checks if the last button pushed was the correct button.
            int buttonsStayingDown = 0;
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].IsStayingDown)
                {
                    buttonsStayingDown++;
                }
            }
            // KeypadButton.Interact sets IsStayingDown on the pressed button only after this
            // method returns true. With four buttons, three already down therefore means this
            // press completes the module.
            if (buttonsStayingDown == (buttons.Length - 1))
            {
                HandlePass();
            }
            // End checking if last button pushed is correct.

            return true;
        }
        // A wrong press strikes and returns false, so the button flashes its wrong LED and comes
        // back up.
        HandleStrike(InteractionTypeEnum.PushButton);
        return false;
    }

    public bool ButtonUp(int index) {
        return false;
    }

    public bool IsLocked() {
        return Bomb.HasDetonated;
    }
}
