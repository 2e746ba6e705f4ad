/*
 * Sets a TextMeshPro's alignment to RTLAlignment when the current language is right-to-left, and
 * to DefaultAlignment otherwise. It applies on Awake, on each enable, and after every
 * LocalizeEvent of the sibling Localize component. Each application is deferred to the end of the
 * frame by a coroutine.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using TMPro;
using I2.Loc;

public class LocalizedTextAlignment : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger(typeof(LocalizedTextAlignment));

    [Tooltip("This alignment will be forced regardless of LTR or RTL language.")]
    public TextAlignmentOptions DefaultAlignment;
    public TextAlignmentOptions RTLAlignment;

    void Awake() {
        Localize localize = GetComponent<Localize>();
        SetAlignment();
        if (localize != null) {
            // SetAlignment is private, so it is looked up by name and bound into a UnityAction
            // that is added as a runtime listener.
            MethodInfo method = UnityEventBase.GetValidMethodInfo(this, "SetAlignment", new Type[0]);
            UnityAction action = Delegate.CreateDelegate(typeof(UnityAction), this, method, false) as UnityAction;
            localize.LocalizeEvent.AddListener(action);
        } else {
            logger.Error("Could not find Localize component. This should never happen if things are configured correctly.");
        }
    }

    void OnEnable() {
        SetAlignment();
    }

    void SetAlignment() {
        StartCoroutine(SetAlignmentCoroutine());
    }

    IEnumerator SetAlignmentCoroutine() {
        // Waiting for the end of the frame lets the rest of this frame's work run before the
        // language is checked.
        yield return new WaitForEndOfFrame();
        TextMeshPro tmpro = GetComponent<TextMeshPro>();
        if (tmpro != null) {
			if (Localization.IsCurrentLanguageRTL()) {
                tmpro.alignment = RTLAlignment;
            } else {
                tmpro.alignment = DefaultAlignment;
            }
        } else {
            logger.Error("Could not find TextMeshPro component. This should never happen if things are configured correctly.");
        }
    }
}
