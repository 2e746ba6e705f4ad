/*
 * For RTL languages, shows this Text in place of SourceTextField and mirrors the source's text
 * every frame with the RTL fix applied. Otherwise it disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class RTLInputTextFlipper : MonoBehaviour {
    // The text field whose RTL will be fixed and this will copy.
    public Text SourceTextField;

    void Start() {
        if (Localization.IsCurrentLanguageRTL()) {
            SourceTextField.gameObject.SetActive(false);
        } else {
            this.gameObject.SetActive(false);
        }
    }

    void LateUpdate() {
        Text targetTextField = GetComponent<Text>();
        if (string.IsNullOrEmpty(SourceTextField.text)) {
            targetTextField.text = string.Empty;
        } else {
            // The 0 and true match ScriptLocalization.Get's defaults for maxLineLengthForRTL and
            // ignoreRTLnumbers.
            targetTextField.text = LocalizationManager.ApplyRTLfix(SourceTextField.text, 0, true);
        }
    }
}
