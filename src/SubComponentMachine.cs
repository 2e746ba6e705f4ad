/*
 * Shows one rhythm sub-component at a time on a moving mount and reports interactions with it.
 * Awake maps each SubComponentType to its object, hides them all and shows None. SwitchToComponent
 * swaps the shown part, either at once or by sliding the mount out, swapping parts and sliding it
 * back in, then rebuilds the selection tree. Interact marks the current part as done, flings
 * Removable parts away on a shared rigidbody and raises OnInteract with the current type.
 * animatingCount blocks interactions while any slide is running.
 */
using System.Collections.Generic;
using UnityEngine;
using log4net;
using TMPro;

public class SubComponentMachine :  MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger(typeof(SubComponentMachine));

    public Rigidbody RemovableRigidbodyPrefab;

    public Transform StartPosition;
    public Transform RestPosition;
    public Transform OutPosition;
    public Transform MovementParent;
    public Selectable SelectableParent;

    public RhythmSubComponent NoSubComponent;
    public RhythmSubComponent StartButton;
    public RhythmSubComponent WarmUpButton1;
    public RhythmSubComponent WarmUpButton2;
    public RhythmSubComponent Wire;
    public RhythmSubComponent Fuse;
    public RhythmSubComponent Switch;
    public RhythmSubComponent Knob;

    public Transform RemoveDirection;
    public Vector3 RemoveVariance;
    public float RemoveForce;
    public Vector3 RemoveTorqueVariance;
    public delegate void SubComponentInteractEvent(RhythmSubComponent.SubComponentType subComponent);
    /// <summary>
    /// Raised at most once per shown part, with the current type, after that part's Interacted flag
    /// has been set.
    /// </summary>
    public SubComponentInteractEvent OnInteract;

    protected delegate void NewSelectionDel(RhythmSubComponent newComp);
    protected delegate RhythmSubComponent NewSubComponentDel();

    public RhythmSubComponent CurrentSubComponent
    {
        get
        {
            return subComponents[currentComp];
        }
    }

    /// <summary>
    /// Filled in Awake with an entry for every SubComponentType value, so lookups by currentComp do
    /// not throw.
    /// </summary>
    protected Dictionary<RhythmSubComponent.SubComponentType, RhythmSubComponent> subComponents;
    protected RhythmSubComponent.SubComponentType currentComp;
    /// <summary>
    /// Counts slides in progress: it goes up when a slide starts and down when the slide-in
    /// completes.
    /// </summary>
    protected int animatingCount;

    protected Rigidbody RemovableRigidbody;

    protected virtual void Awake()
    {
        // Create a rigidbody for floatly items.
        RemovableRigidbody = Instantiate(RemovableRigidbodyPrefab);
        // All removable parts share this single rigidbody instance, which is reset to the origin
        // on each swap.
        RemovableRigidbody.gameObject.name = "RhythmHeavenRemovableRigidbody";

        // Create a map for easier interaction
        subComponents = new Dictionary<RhythmSubComponent.SubComponentType, RhythmSubComponent>();
        subComponents[RhythmSubComponent.SubComponentType.None] = NoSubComponent;
        subComponents[RhythmSubComponent.SubComponentType.StartButton] = StartButton;
        subComponents[RhythmSubComponent.SubComponentType.WarmUpButton1] = WarmUpButton1;
        subComponents[RhythmSubComponent.SubComponentType.WarmUpButton2] = WarmUpButton2;
        subComponents[RhythmSubComponent.SubComponentType.Wire] = Wire;
        subComponents[RhythmSubComponent.SubComponentType.Fuse] = Fuse;
        subComponents[RhythmSubComponent.SubComponentType.Switch] = Switch;
        subComponents[RhythmSubComponent.SubComponentType.Knob] = Knob;

        // Deactivate them all
        foreach (RhythmSubComponent subComponent in subComponents.Values)
            subComponent.gameObject.SetActive(false);

        // Set before the call because SwitchToComponent reads currentComp to find the part it is
        // leaving.
        currentComp = RhythmSubComponent.SubComponentType.None;
        SwitchToComponent(RhythmSubComponent.SubComponentType.None, false, 0);
    }

    protected virtual void OnEnable()
    {
        // Only the seven real parts are subscribed; NoSubComponent never raises Interact.
        StartButton.GetComponent<InteractiveObject>().OnInteract += Interact;
        WarmUpButton1.GetComponent<InteractiveObject>().OnInteract += Interact;
        WarmUpButton2.GetComponent<InteractiveObject>().OnInteract += Interact;
        Wire.GetComponent<InteractiveObject>().OnInteract += Interact;
        Fuse.GetComponent<InteractiveObject>().OnInteract += Interact;
        Switch.GetComponent<InteractiveObject>().OnInteract += Interact;
        Knob.GetComponent<InteractiveObject>().OnInteract += Interact;
    }

    protected virtual void OnDisable()
    {
        StartButton.GetComponent<InteractiveObject>().OnInteract -= Interact;
        WarmUpButton1.GetComponent<InteractiveObject>().OnInteract -= Interact;
        WarmUpButton2.GetComponent<InteractiveObject>().OnInteract -= Interact;
        Wire.GetComponent<InteractiveObject>().OnInteract -= Interact;
        Fuse.GetComponent<InteractiveObject>().OnInteract -= Interact;
        Switch.GetComponent<InteractiveObject>().OnInteract -= Interact;
        Knob.GetComponent<InteractiveObject>().OnInteract -= Interact;
    }

    public virtual void SwitchToComponent(RhythmSubComponent.SubComponentType subComp, bool animated, float duration, float delay = 0)
    {
        var controls = KTInputManager.Instance;
        var lastComp = subComponents[currentComp];
        var lastSelectable = lastComp.GetComponent<Selectable>();

        // If the outgoing part held the input selection, the new part takes it over once the swap
        // finishes.
        bool selectNewComp = lastSelectable == controls.GetCurrentSelectable();

        if (selectNewComp && lastSelectable != null)
        {
            lastSelectable.HandleDeselect();
        }


        // The selection tree is emptied at once, so the outgoing part cannot be navigated to
        // during a slide.
        SelectableParent.Children = new Selectable[0];
        SelectableParent.Init();

        var setupNewSelection = new NewSelectionDel((newComp) =>
        {
            // Recomputed when the swap finishes instead of reusing the earlier result.
            selectNewComp = lastSelectable == controls.GetCurrentSelectable();
            // By this point setupNewComp has set currentComp to the new type; for None the tree
            // stays empty and selection falls back to the parent.
            if(currentComp != RhythmSubComponent.SubComponentType.None)
            {
                var newSelectable = newComp.GetComponent<Selectable>();
                SelectableParent.Children = new Selectable[1];
                SelectableParent.Children[0] = newSelectable;
                SelectableParent.Init();

                if (selectNewComp)
                {
                    controls.Select(newSelectable);
                }
            }
            else
            {
                SelectableParent.Children = new Selectable[0];
                SelectableParent.Init();

                if (selectNewComp)
                {
                    controls.Select(SelectableParent);
                }
            }
        });

        var setupNewComp = new NewSubComponentDel(() =>
        {
            // Moving the outgoing part back under MovementParent also recovers a removable part
            // that was parented to the rigidbody, before it is hidden.
            lastComp.transform.parent = MovementParent;
            lastComp.gameObject.SetActive(false);

            // Return the rigidbody back to its initial state for the larger
            // items that don't actually get removed.
            RemovableRigidbody.Sleep();
            RemovableRigidbody.transform.position = Vector3.zero;
            RemovableRigidbody.transform.rotation = Quaternion.identity;

            currentComp = subComp;
            var newComp = subComponents[currentComp];

            // Clearing Interacted runs HandleReset if the part was done, so it shows its reset
            // pose and accepts one new interaction.
            newComp.Interacted = false;
            newComp.transform.parent = MovementParent;
            newComp.transform.localPosition = Vector3.zero;
            newComp.transform.localRotation = Quaternion.identity;
            newComp.transform.localScale = Vector3.one;

            newComp.gameObject.SetActive(true);
            return newComp;
        });

        if (animated)
        {
            animatingCount++;
            // With a duration of 1, after the delay the mount slides out for 0.5 s, the part
            // swaps, the mount jumps to StartPosition and slides to RestPosition for 0.5 s, and
            // only then is selection set up.
            LeanTween.moveLocal(MovementParent.gameObject, OutPosition.localPosition, duration / 2)
                .setDelay(delay)
                .setOnComplete(() =>
                {
                    var newComp = setupNewComp();

                    MovementParent.transform.localPosition = StartPosition.localPosition;
                    LeanTween.moveLocal(MovementParent.gameObject, RestPosition.localPosition, duration / 2)
                    .setOnComplete(() =>
                    {
                        setupNewSelection(newComp);

                        animatingCount--;
                    });
                });
        }
        else
        {
            var newComp = setupNewComp();
            setupNewSelection(newComp);

            // Without animation the mount is placed straight at its rest position.
            MovementParent.transform.localPosition = RestPosition.localPosition;
        }
    }

    /// <summary>
    /// An interactive button was pressed
    /// </summary>
    /// <param name="interactiveObject">The interactive object</param>
    public virtual void Interact(InteractiveObject interactiveObject)
    {
        if (animatingCount <= 0)
        {
            var newComp = subComponents[currentComp];

            // A mismatch is only logged; the current part is still marked done below.
            if (interactiveObject.GetComponent<RhythmSubComponent>() != newComp)
            {
                logger.ErrorFormat("Received interaction from {0} when the current component is {1} (type {2})", interactiveObject.GetComponent<RhythmSubComponent>(), newComp, currentComp);
            }

            // Repeated interactions with a part that is already done are ignored.
            if (!newComp.Interacted)
            {
                newComp.Interacted = true;

                if (newComp.Removable)
                {
                    // Add the component to the rigidbody and add some force to
                    // make it drop somewhere on the floor.
                    newComp.transform.parent = RemovableRigidbody.transform;

                    // Choose the direction vector(with some variance)
                    var randomForce = RemoveDirection.forward;
                    // Rotates the forward direction by a random Euler angle within plus or minus
                    // RemoveVariance on each axis; a variance of (10, 0, 0) tilts it by up to 10
                    // degrees about x.
                    randomForce = Quaternion.Euler(new Vector3()
                    {
                        x = Random.Range(-RemoveVariance.x, RemoveVariance.x),
                        y = Random.Range(-RemoveVariance.y, RemoveVariance.y),
                        z = Random.Range(-RemoveVariance.z, RemoveVariance.z)
                    }) * randomForce;

                    // Scale it
                    randomForce *= RemoveForce;
                    // VelocityChange ignores mass, so RemoveForce works as a change in speed.
                    RemovableRigidbody.AddForce(randomForce, ForceMode.VelocityChange);

                    // Apply the torque
                    var randomTorque = new Vector3();
                    randomTorque.x = Random.Range(-RemoveTorqueVariance.x, RemoveTorqueVariance.x);
                    randomTorque.y = Random.Range(-RemoveTorqueVariance.y, RemoveTorqueVariance.y);
                    randomTorque.z = Random.Range(-RemoveTorqueVariance.z, RemoveTorqueVariance.z);
                    RemovableRigidbody.AddTorque(randomTorque, ForceMode.VelocityChange);

                    // Ensure that the relinquished sub-component is
                    // deselected to avoid awkward behavior.
                    newComp.GetComponent<Selectable>().HandleDeselect();
                }

                if (OnInteract != null)
                {
                    OnInteract(currentComp);
                }
            }
        }
    }

    protected virtual void OnDrawGizmosSelected()
    {
        // Draws a one-unit line along the removal direction in the editor.
        Gizmos.DrawLine(transform.position, transform.position + RemoveDirection.forward);
    }
}
