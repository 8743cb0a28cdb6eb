/*
 * Base class for menus built from selectables. BuildUI destroys the previous items, has the
 * subclass Build them into items (one list per row) and then links them for navigation.
 * LateUpdate, in the menu state only, updates either the game modes or all the modifier groups
 * each frame and records the current selection for subclasses to read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class SolsarioUI : MonoBehaviour {
    public Color[] partyColours;
    public Sprite randomSprite;
    public Color selectedAndNotFocussedColor;

    [HideInInspector]
    public Selectable first;

    public int tabID;
    public bool testMyFocus;

    [HideInInspector]
    public Selectable currentSelectable;

    public RectTransform content;
    
    public bool gameModes;
    
    protected abstract void Build();

    public abstract void UpdateLocked();

    /// <summary>
    /// Indexed items[row][column]; BuildNavigation relies on that shape.
    /// </summary>
    public List<List<Selectable>> items;

    public bool isOpen = false;

    public void Open()
    {
        content.parent.gameObject.SetActive(true);

        if (first != null)
            first.Select();

        isOpen = true;
    }
    public void Close()
    {
        content.parent.gameObject.SetActive(false);

        isOpen = false;
    }

    public void BuildUI()
    {
        if (items != null)
        {
            foreach (List<Selectable> category in items)
            {
                foreach (Selectable item in category)
                    Destroy(item.gameObject);

                category.Clear();
            }
            items.Clear();
        }

        first = null;

        // content's grandparent is activated during Build because GetComponentInChildren skips
        // inactive objects, then restored to its earlier state.
        GameObject parent = content.parent.parent.gameObject;
        bool active = parent.activeSelf;

        parent.SetActive(true);
        Build();
        parent.SetActive(active);

        // Navigation is linked only after every item exists and the active state is restored.
        BuildNavigation();
    }

    void LateUpdate()
    {
        if (GameController.instance.state != GameController.State.Menu)
            return;

        if (gameModes)
        {
            for (int i = 0; i < GameModes.instance.modes.Count; i++)
                GameModes.instance.modes[i].Update();
        }
        else
        {
            for (int i = 0; i < BallModifiersList.instance.ballModifiers.Length; i++)
                BallModifiersList.instance.ballModifiers[i].Update(true);
            for (int i = 0; i < WorldModifiersList.instance.worldModifiers.Length; i++)
                WorldModifiersList.instance.worldModifiers[i].Update(false);
        }
        
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // Written in LateUpdate, so Update methods read the previous frame's selection.
        currentSelectable = selected == null ? null : selected.GetComponent<Selectable>();
    }

    protected virtual void BuildNavigation()
    {
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items[i].Count; j++)
            {
                Navigation navigation = items[i][j].navigation;
                navigation.mode = Navigation.Mode.Explicit;
                if (i > 0)
                    navigation.selectOnUp = items[i - 1][Mathf.Clamp(j, 0, items[i-1].Count-1)];
                if (i < items.Count - 1)
                    navigation.selectOnDown = items[i + 1][Mathf.Clamp(j, 0, items[i+1].Count - 1)];
                if (j > 0)
                    navigation.selectOnLeft = items[i][j - 1];
                if (j < items[i].Count - 1)
                    navigation.selectOnRight = items[i][j + 1];
                items[i][j].navigation = navigation;
            }
        }
    }

    public void DeselectAll()
    {
        foreach (List<Selectable> category in items)
            foreach (Selectable option in category)
                option.animator.SetTrigger("Normal");
    }
}
