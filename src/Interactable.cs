using UnityEngine;

/// <summary>
/// An object in the world that the cursor hovers and clicks: hover highlights it, and a click while
/// the mouse is over it goes to OnLeftClick / OnRightClick
/// </summary>
public class Interactable : MonoBehaviour
{
    public Game game;
    public Outline outlineScript;

    private bool isHovered;

    protected virtual void Awake()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        outlineScript = GetComponent<Outline>();
    }

    protected virtual void Start()
    {
        UnHighlightObject();
    }

    protected virtual void Update()
    {
        if (!isHovered)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            OnLeftClick();
        }
        else if (Input.GetMouseButtonDown(1))
        {
            OnRightClick();
        }
    }

    void OnMouseEnter()
    {
        isHovered = true;
        OnMouseHover();
    }

    void OnMouseExit()
    {
        isHovered = false;
        OnMouseUnHover();
    }

    public virtual void OnMouseHover()
    {
        HighlightObject();
        game.inventoryUIManager.cursor.OnHoverItem(gameObject);
    }

    public virtual void OnMouseUnHover()
    {
        UnHighlightObject();
        game.inventoryUIManager.cursor.OnUnHoverItem(gameObject);
    }

    public virtual void OnLeftClick()
    {
        Debug.Log("(Interactable) Left clicked: " + name);
    }

    public virtual void OnRightClick()
    {
        Debug.Log("(Interactable) Right clicked: " + name);
    }

    protected virtual void HighlightObject()
    {
        outlineScript.enabled = true;
    }

    protected virtual void UnHighlightObject()
    {
        outlineScript.enabled = false;
    }

    /// <summary>
    /// Shows this object's own Inventory through the UI manager
    /// </summary>
    public void OpenInventory()
    {
        game.inventoryUIManager.OpenInventory(GetComponent<Inventory>());
    }
}
