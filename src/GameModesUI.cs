/*
 * Builds the game-mode selection menu: one toggle per entry in GameModes.instance.modes, then a
 * trailing "New..." toggle for saving a preset. All of them sit in a single navigation row,
 * items[0], using Unity's automatic navigation. Each mode's toggle, player display and callback
 * are stored on its Settings object. Update watches for the New toggle being selected and, in the
 * menu state on the full version, opens the SavePreset panel on the x or r2 button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameModesUI : SolsarioUI {
    public static GameModesUI instance;

    public Image deleteTooltip;
    
    public GameObject optionPrefab, groupPrefab;

    public Sprite newSprite, userSprite;

    [HideInInspector]
    public Toggle newPreset;

    public BreadCrumbMenu menuScript;

    public ScrollRect scrollRect;

    public int rows;

    public delegate void OptionDelegate(bool newValue);

    /// <summary>
    /// Modes per visual row; used only to count rows, since items stays one list.
    /// </summary>
    private int PER_ROW = 3;

    public void Awake() { instance = this; }

    protected override void Build()
    {
        items = new List<List<Selectable>>();
        items.Add(new List<Selectable>());

        // Starts at -1 so the first mode (i = 0) raises it to row 0; with 7 modes the rows run
        // 0,0,0,1,1,1,2.
        int row = -1;

        for (int i = 0; i < GameModes.instance.modes.Count; i++)
        {
            if (i % PER_ROW == 0)
                row++;

            GameModes.Settings mode = GameModes.instance.modes[i];
            mode.mode.Init();
            mode.toggle = Option(GameModes.instance.currentMode == mode, mode.description, mode.iconEtc, content.transform);
            
            if (mode.mode.isCustom)
                mode.toggle.GetComponentInChildren<Image>().sprite = userSprite;
            
            mode.row = row;
            items[0].Add(mode.toggle);
            mode.toggle.transform.FindChild("Locked").gameObject.SetActive(mode.mode.Locked);
            
            // Acts only when the toggle turns on: it calls Apply(false, false) on the modes whose
            // index differs from i, then Apply(true, false) on this mode, so this mode's Apply
            // runs last.
            mode.callback = (value) =>
            {
                if (value) {
                    for (int other = 0; other < GameModes.instance.modes.Count; other++)
                        if (other != i)
                            GameModes.instance.modes[other].Apply(false, false);
                    mode.Apply(true, false);
                }
            };
            mode.playerDisplay = mode.toggle.GetComponent<MultiplePlayerSelect>();
            
            // Every mode starts deselected; the first one then gets Apply(true, true) and becomes
            // the initial selection target.
            mode.Apply(false, false);
            
            // BuildUI clears first before calling Build, so only the first mode in the list sets
            // it.
            if (first == null) {
                first = mode.toggle;
                mode.Apply(true, true);
            }
        }

        newPreset = Option(false, "New...", null, content.transform, true);
        newPreset.GetComponentInChildren<Image>().sprite = newSprite;

        MultiplePlayerSelect display = newPreset.GetComponent<MultiplePlayerSelect>();
        // The New toggle shows neither per-player borders nor the all-players border.
        display.SetAllBorder(false);

        // Called once newPreset exists, because UpdateLocked reads its Locked child.
        UpdateLocked();

        items[0].Add(newPreset);

        // Counts only mode rows; the New toggle adds none. With 7 modes rows is 3, and with no
        // modes row stays -1 and rows is 0.
        rows = row+1;
    }

    public override void UpdateLocked()
    {
        // The Locked overlay on New matches the check in Update, which opens the save panel only
        // on the full version.
        if (!OuyaIAP.instance.IsFullVersion()) {
            newPreset.transform.FindChild("Locked").gameObject.SetActive(true);
        } else {
            newPreset.transform.FindChild("Locked").gameObject.SetActive(false);
        }

        for (int i = 0; i < GameModes.instance.modes.Count; i++) {
            GameModes.Settings mode = GameModes.instance.modes[i];
            // Init is re-run before Locked is read, as in Build.
            mode.mode.Init();
            mode.toggle.transform.FindChild("Locked").gameObject.SetActive(mode.mode.Locked);
        }
    }

    void Update()
    {
        deleteTooltip.enabled = false;

        // currentSelectable is written in SolsarioUI.LateUpdate, so here it holds the previous
        // frame's selection.
        bool onNew = currentSelectable == newPreset;
        if (!onNew)
            return;

        if (GameController.instance.state == GameController.State.Menu)
        {
            if (GameController.instance.controller.x || GameController.instance.controller.r2)
            {
                if (OuyaIAP.instance.IsFullVersion())
                    SavePreset.instance.OpenSavePanel();
            }

            // While New is selected in the menu, the list is held at the bottom, where New sits; 0
            // is the bottom of a vertical normalized position.
            scrollRect.verticalNormalizedPosition = 0;
        }
    }

    Toggle Option(bool startValue, string name, Sprite image, Transform parent, bool newPreset = false)
    {
        // Instantiated unparented; SetParent with worldPositionStays false then keeps the prefab's
        // local layout under parent.
        GameObject optionObject = Instantiate(optionPrefab);

        if (image != null)
            optionObject.gameObject.transform.Find("Background").GetComponent<Image>().sprite = image;

        Toggle option = optionObject.GetComponent<Toggle>();
        option.isOn = startValue;

        optionObject.GetComponentInChildren<Text>().text = name;

        optionObject.gameObject.GetComponent<RectTransform>().SetParent(parent, false);

        return option;
    }

    Transform Group(Transform parent)
    {
        GameObject rect = Instantiate(groupPrefab);
        rect.gameObject.GetComponent<RectTransform>().SetParent(parent, false);
        return rect.transform;
    }

    /// <summary>
    /// Replaces the base grid: every item gets Automatic navigation, so the explicit
    /// up/down/left/right links are not built.
    /// </summary>
    protected override void BuildNavigation()
    {
        // Main
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items[i].Count; j++)
            {
                Navigation navigation = items[i][j].navigation;
                navigation.mode = Navigation.Mode.Automatic;
                items[i][j].navigation = navigation;
            }
        }
    }
}
