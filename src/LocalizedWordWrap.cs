/*
 * Turns TextMeshPro word wrapping on or off by current language code, using per-language overrides
 * and a default. It runs once in Awake, also in edit mode. It runs again on every LocalizeEvent of
 * the sibling Localize component, to which AdjustWordWrap is bound by name.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Reflection;
using log4net;
using I2.Loc;
using TMPro;

[ExecuteInEditMode]
public class LocalizedWordWrap : MonoBehaviour {
    protected static ILog logger = LogManager.GetLogger(typeof(LocalizedWordWrap));

    public bool DefaultWordWrapEnabled;
    public LocalizedWordWrapConfig[] PerLanguageConfigs;

    public void Awake() {
        Localize localize = GetComponent<Localize>();
        AdjustWordWrap();
        if (localize != null) {
            MethodInfo method = UnityEventBase.GetValidMethodInfo(this, "AdjustWordWrap", new Type[0]);
            UnityAction action = Delegate.CreateDelegate(typeof(UnityAction), this, method, false) as UnityAction;
            localize.LocalizeEvent.AddListener(action);
        } else {
            logger.Error("Could not find Localize component. This should never happen if things are configured correctly.");
        }
    }

    public void AdjustWordWrap() {
        TextMeshPro tmpro = GetComponent<TextMeshPro>();
        if (tmpro != null) {
            bool wordWrapEnabled = DefaultWordWrapEnabled;
            string lang = Localization.GetCurrentLanguageCode();
            // The break leaves only the inner loop, so a later config listing the same code
            // overrides an earlier one. With [{ja, zh}: off] then [{ja}: on], "ja" ends up on and
            // "zh" off. A code found in no config keeps DefaultWordWrapEnabled.
            for (int i = 0; i < PerLanguageConfigs.Length; i++) {
                for (int j = 0; j < PerLanguageConfigs[i].LanguageCodes.Length; j++) {
                    if (PerLanguageConfigs[i].LanguageCodes[j] == lang) {
                        wordWrapEnabled = PerLanguageConfigs[i].WordWrapEnabled;
                        break;
                    }
                }
            }
            tmpro.enableWordWrapping = wordWrapEnabled;
        } else {
            logger.Error("Could not find TextMeshPro component. This should never happen if things are configured correctly.");
        }
    }

    [Serializable]
    public struct LocalizedWordWrapConfig {
        public string[] LanguageCodes;
        public bool WordWrapEnabled;
    }
}
