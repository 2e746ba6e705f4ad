/*
 * Moves this object's local x to RtlX for RTL languages and back to its starting x otherwise. It
 * applies this in Start and again on every LocalizeEvent of the sibling Localize component.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Reflection;
using log4net;
using I2.Loc;

public class RTLTransformX : MonoBehaviour {
    protected static ILog logger = LogManager.GetLogger(typeof(RTLTransformX));

    // The X transform that will be applied for RTL languages.
    public float RtlX;
    private float defaultX;
    private bool initialized = false;

    void Start() {
        // Captures the starting x only once, so an x already moved to RtlX is never recorded as
        // the default.
        if (!this.initialized) {
            this.initialized = true;
            this.defaultX = transform.localPosition.x;

            Localize localize = GetComponent<Localize>();
            if (localize != null) {
                MethodInfo method = UnityEventBase.GetValidMethodInfo(this, "SetXTransform", new Type[0]);
                UnityAction action = Delegate.CreateDelegate(typeof(UnityAction), this, method, false) as UnityAction;
                localize.LocalizeEvent.AddListener(action);
            } else {
                logger.Warn("Could not find Localize component. This should never happen if things are configured correctly.");
            }
        }

        this.SetXTransform();
    }

    void SetXTransform() {
        // Only x changes: with a starting x of 2 and RtlX of -2, an RTL language gives -2 and
        // switching back restores 2.
        Vector3 position = transform.localPosition;
		if (Localization.IsCurrentLanguageRTL()) {
            position.x = this.RtlX;
        } else {
            position.x = this.defaultX;
        }
        transform.localPosition = position;
    }
}
