/*
 * Drives one page of a wire-sequence module, covering NUM_PER_PAGE positions of a sequence list
 * shared with its parent. InitPage must run first: it sets the slice start, activates, colours and
 * hooks up the wires that exist for the slice, links them to optional touch buttons, and destroys
 * unused wire objects. Snips return through OnWireSnipped, which marks the entry, tells the parent
 * the player started and reports a wrong cut when the rules say the wire should stay. IsValid
 * checks whether every wire the rules want cut on this page has been cut.
 */
using Assets.Scripts.Rules;
using log4net;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WireSequencePage : MonoBehaviour
{
    protected static ILog Logger = LogManager.GetLogger(typeof(WireSequencePage));
    private ModuleTouchUI touchUI;
    public WireSequenceComponent ParentComponent;
    public List<WireSequenceWire> Wires;
    public TMPro.TextMeshPro OneText;
    public TMPro.TextMeshPro TwoText;
    public TMPro.TextMeshPro ThreeText;
    public List<WireSequenceComponent.WireConfiguration> WireSequence { get; protected set; }
    /// <summary>
    /// Position in WireSequence of this page's first entry, index * numPerPage.
    /// </summary>
    private int startIndex;

    public void OnEnable()
    {
        // Touch buttons follow the page's enabled state; with no touch UI assigned nothing
        // happens.
        if (touchUI != null)
        {
            EnableTouchUi(true);
        }
    }

    public void OnDisable()
    {
        if (touchUI != null)
        {
            EnableTouchUi(false);
        }
    }

    public void ShowTouchUi(bool show)
    {
        if (touchUI != null)
        {
            if (show)
            {
                touchUI.FadeIn();
            }
            else
            {
                touchUI.FadeOut();
            }
        }
    }

    private void EnableTouchUi(bool enable)
    {
        Button[] buttons = touchUI.gameObject.GetComponentsInChildren<Button>(true);
        int numPerPage = WireSequenceRuleSetGenerator.NUM_PER_PAGE;
        for (int i = startIndex; i < startIndex + numPerPage; ++i)
        {
            // Buttons are paired with positions by order, and only when the UI holds exactly one
            // per position; otherwise that position is skipped.
            Button button = (buttons != null && buttons.Length == numPerPage) ? buttons[i - startIndex] : null;
            if (button != null)
            {
                WireSequenceComponent.WireConfiguration config = WireSequence[i];
                // Wires form numPerPage rows of numPerPage columns: the row is the position within
                // the page, the column the destination To. With three per page, the second
                // position going to destination 2 uses wire 1*3+2 = 5.
                WireSequenceWire wire = Wires[(i - startIndex) * numPerPage + config.To];
                // A button is active only while the page is enabled, a wire exists at that
                // position and it is not yet cut.
                wire.EnableButton(enable && !config.NoWire && !wire.Snipped);
            }
        }
    }

	public void InitPage(int index, int numPerPage, List<WireSequenceComponent.WireConfiguration> wireSequence, ModuleTouchUI touchUI)
    {
        WireSequence = wireSequence;
        startIndex = index * numPerPage;
        this.touchUI = touchUI;
        // Labels show 1-based sequence numbers; page index 1 with three per page shows 4, 5 and 6.
        OneText.text = string.Empty + (startIndex + 1);
        TwoText.text = string.Empty + (startIndex + 2);
        ThreeText.text = string.Empty + (startIndex + 3);

        Button[] buttons = (touchUI != null) ? touchUI.gameObject.GetComponentsInChildren<Button>(true) : null;
		for (int i = startIndex; i < startIndex + numPerPage; ++i)
		{
			WireSequenceComponent.WireConfiguration config = WireSequence[i];
            var wire = Wires[(i - startIndex) * numPerPage + config.To];
            // Positions with NoWire leave their wire object inactive, so the cleanup loop below
            // destroys it.
            if (config.NoWire == false)
            {
                wire.OnSnippedEvent += OnWireSnipped;
                config.Wire = wire;
                // Storing the updated entry with its Wire reference lets OnWireSnipped later find
                // the entry by wire.
                WireSequence[i] = config;
                wire.gameObject.SetActive(true);
                wire.SetColor(config.Color);
                wire.TouchButton = (buttons != null && buttons.Length == numPerPage) ? buttons[i - startIndex] : null;
            }
        }
        // Every wire not activated above is destroyed, leaving only the wires this page uses.
        for (int i = Wires.Count - 1; i >= 0; --i)
        {
            if (!Wires[i].gameObject.activeSelf)
            {
                Destroy(Wires[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Sets up a page that has no sequence entries: only the inactive wires are destroyed, nothing
    /// is configured.
    /// </summary>
    public void InitFinishedPage()
    {
        for (int i = Wires.Count - 1; i >= 0; --i)
        {
            if (!Wires[i].gameObject.activeSelf)
            {
                Destroy(Wires[i].gameObject);
            }
        }
    }

    protected void OnWireSnipped(WireSequenceWire wire)
    {
        // Starting from a NoWire placeholder means that if no entry matches, foundConfig stays
        // flagged NoWire, which is the error case below.
        var foundConfig = new WireSequenceComponent.WireConfiguration() { NoWire = true };
        for (int i = 0; i < WireSequence.Count; ++i)
        {
            var config = WireSequence[i];
            if (config.Wire == wire)
            {
                foundConfig = WireSequence[i];
                foundConfig.IsSnipped = true;
                WireSequence[i] = foundConfig;
                break;
            }
        }
        if (foundConfig.NoWire)
        {
            Logger.Error("A wire was snipped that is not a part of this page of the sequence. This is bad, 'cause I don't know what to do!");
            return;
        }

        ParentComponent.PlayerStarted();

        // The rule set decides from colour, occurrence number and destination whether this wire
        // should have been cut; a cut it rejects goes to the parent as a wrong cut.
        var snipped = RuleManager.Instance.WireSequenceRuleSet.ShouldBeSnipped(foundConfig.Color, foundConfig.Number, foundConfig.To);
        Logger.Info(string.Format(
            "Snipped wire of color {0} (occurrence: {1}) to index {2}. Should have cut: {3}",
            foundConfig.Color, foundConfig.Number, foundConfig.To, snipped));
        if (!snipped)
        {
            ParentComponent.HandleWrongWireCut();
        }
    }

    public bool IsValid()
    {
        // The page is valid only if no wire the rules mark for cutting is still intact; wires the
        // rules keep and empty positions do not count.
        bool returnValue = true;
        for (int i = startIndex; i < startIndex + WireSequenceRuleSetGenerator.NUM_PER_PAGE; ++i)
        {
            if (!WireSequence[i].NoWire)
            {
                if (RuleManager.Instance.WireSequenceRuleSet.ShouldBeSnipped(WireSequence[i].Color, WireSequence[i].Number, WireSequence[i].To))
                {
                    if (!WireSequence[i].Wire.Snipped)
                    {
                        returnValue = false;
                    }
                }
            }
        }
        return returnValue;
    }
}
