/*
 * Shows a localized term in one of two text objects. SetTerm assigns the term to both, then
 * UpdateLines renders it into SingleLine and swaps to DoubleLine if it wraps.
 */
using TMPro;
using UnityEngine;

public class MissionIdentifierText : MonoBehaviour
{
    public void UpdateLines()
    {
        var localized = Localization.GetLocalizedString(SingleLine.GetComponent<I2.Loc.Localize>().Term, true);
        if (Localization.IsCurrentLanguageRTL()) localized = Localization.ReverseWord(localized);
        SingleLine.text = localized;
        // Forcing the mesh update makes textInfo.lineCount reflect the new text before it is
        // checked.
        SingleLine.ForceMeshUpdate(true);

        if (SingleLine.textInfo.lineCount > 1)
        {
            DoubleLine.gameObject.SetActive(true);
            SingleLine.gameObject.SetActive(false);
        }
        else
        {
            DoubleLine.gameObject.SetActive(false);
            SingleLine.gameObject.SetActive(true);
        }
    }

    public void SetTerm(string term)
    {
        Localization.SetTerm(term, SingleLine.gameObject);
        Localization.SetTerm(term, DoubleLine.gameObject);

        UpdateLines();
    }

    public TextMeshPro SingleLine;
    public TextMeshPro DoubleLine;
}
