/*
 * Forwards hover and click events from a sub-object to its parent Interactable, so the parent
 * decides how to respond. Its own highlight only toggles the inherited outlineScript.
 */
using UnityEngine;

public class ChildInteractable : Interactable
{
    public Interactable parent;

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }

    public override void OnMouseHover() {
        // Without a parent, hover logs an error and does nothing else.
        if (parent == null) {
            Debug.LogError("(ChildInteractable) Error highlighting object. Parent object is null!");
            return;
        }
        parent.OnMouseHover();
    }

    public override void OnMouseUnHover() {
        if (parent == null) {
            Debug.LogError("(ChildInteractable) Error highlighting object. Parent object is null!");
            return;
        }
        parent.OnMouseUnHover();
    }

    public override void OnLeftClick() {
        parent.OnLeftClick();
    }

    public override void OnRightClick() {
        parent.OnRightClick();
    }

    protected override void HighlightObject() {
        // Highlighting here is only the outline component, with no other visual change.
        outlineScript.enabled = true;
    }

    protected override void UnHighlightObject() {
        outlineScript.enabled = false;
    }
}
