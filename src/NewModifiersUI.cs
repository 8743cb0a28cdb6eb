/*
 * Builds the modifier menu from ModifiersList categories. Each category gets a heading. Under it,
 * each modifier group found by id in BallModifiersList or WorldModifiersList gets a coloured panel
 * with a heading, a leading "Randomness (None)" toggle and one toggle per setting, plus a slider
 * for custom settings. Each group's toggles form one row of items, which the base class links into
 * a navigation grid before ModifiersList adds its own links. Callbacks stored on the settings act
 * per player for ball modifiers and with player -1 for world modifiers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewModifiersUI : SolsarioUI {
    public static NewModifiersUI instance;
    
    public GameObject categoryPrefab, outerGroupPrefab, modifierGroupHeadingPrefab, groupPrefab, ballModifierElementPrefab, sliderPrefab;
    /// <summary>
    /// When false, settings marked custom get no toggle or slider.
    /// </summary>
    public bool displayCustoms;

    public BreadCrumbMenu menuScript;

    public ScrollRect scrollRect;

    public int rows;

    /// <summary>
    /// player is the player number passed in by whoever invokes the callback; world callbacks
    /// replace it with -1.
    /// </summary>
    public delegate void OptionDelegate(bool newValue, int player);
    public delegate bool OptionDelegateQuery();

    public void Awake() { instance = this; }

    protected override void Build()
    {
        items = new List<List<Selectable>>();

        // Counts categories as well as groups: it rises once as each category starts and once
        // after each group. For one category with two groups and another with one, the groups get
        // rows 1, 2 and 4, and rows ends as 5.
        int row = 0;

        for (int c = 0; c < ModifiersList.instance.categories.Count; c++)
        {
            row++;
            ModifiersList.ModifierCategory category = ModifiersList.instance.categories[c];

            Transform catTransform = Category(category.name, content.transform);

            for (int m = 0; m < category.modifierCategories.Length; m++)
            {
                string modifierGroupID = category.modifierCategories[m].id;
                bool ballModifier = category.modifierCategories[m].ballModifier;
                // The flag chooses the ball or the world list; an id with no group gives null and
                // is skipped, adding no row.
                ModifierSettingsGroup modifierGroup = ballModifier ? BallModifiersList.instance[modifierGroupID] : WorldModifiersList.instance[modifierGroupID];
                if (modifierGroup == null) continue;

                // Panel colours cycle through partyColours by row; with 4 colours, row 5 uses
                // colour 1.
                Color colour = partyColours[row % partyColours.Length];

                Transform outerTransform = OuterGroup(catTransform, colour);

                Transform headingTransform = Heading(string.Format("{0}", modifierGroup.name), outerTransform);
                Transform groupTransform = Group(outerTransform);

                List<Selectable> group = new List<Selectable>();

                // The randomness option is the first toggle in every group and gets the shared
                // random sprite.
                modifierGroup.toggle = Option(false, "Randomness (None)", null, groupTransform);
                (modifierGroup.toggle.targetGraphic as Image).sprite = randomSprite;
                modifierGroup.playerDisplay = modifierGroup.toggle.GetComponent<MultiplePlayerSelect>();

                modifierGroup.tooltip = modifierGroup.toggle.transform.FindChild("Background/Tooltip").gameObject;
                // The group and all of its settings write to the same Value text in the group's
                // heading.
                modifierGroup.valueText = headingTransform.FindChild("Value").GetComponent<Text>();
                modifierGroup.category = category;
                // Reset is called only after the toggle, player display, tooltip, value text and
                // category are assigned.
                modifierGroup.Reset(ballModifier);
                
                group.Add(modifierGroup.toggle);

                for (int i = 0; i < modifierGroup.settings.Length; i++)
                {
                    ModifierSettings modifier = modifierGroup.settings[i];

                    // A hidden custom setting gets no toggle, callback or display here.
                    if (modifier.custom && !displayCustoms)
                        continue;

                    string text = modifier.description;

                    modifier.toggle = Option(modifier.on, text, modifier.iconEtc, groupTransform);
                    group.Add(modifier.toggle);

                    modifier.row = row;

                    if (ballModifier)
                    {
                        // Ball modifiers act per player: turning one on first calls Apply(false)
                        // for playerNum on the settings whose index differs from i, then the
                        // value, on or off, is applied for playerNum.
                        modifier.callback = (value, playerNum) =>
                        {
                            if (value) {
                                for (int other = 0; other < modifierGroup.settings.Length; other++)
                                    if (other != i)
                                        modifierGroup.settings[other].Apply(false, playerNum, true, false);
                            }

                            modifier.Apply(value, playerNum, true, false);
                        };
                    }
                    else
                    {
                        // World modifiers ignore the player: only turning a setting on does
                        // anything, applying false to the others and then true with player -1.
                        // Turning one off is not passed on.
                        modifier.callback = (value, playerNum) =>
                        {
                            if (value) {
                                for (int other = 0; other < modifierGroup.settings.Length; other++)
                                    if (other != i)
                                        modifierGroup.settings[other].Apply(false, -1, false, false);

                                modifier.Apply(value, -1, false, false);
                            }
                        };
                    }
                    
                    modifier.playerDisplay = modifier.toggle.GetComponent<MultiplePlayerSelect>();

                    modifier.tooltip = modifier.toggle.transform.FindChild("Background/Tooltip").gameObject;
                    modifier.valueText = headingTransform.FindChild("Value").GetComponent<Text>();
                    modifier.Reset(ballModifier, modifierGroup);
                    modifier.category = category;

                    // Custom settings also get a slider set from floatValue, minValue and
                    // maxValue; it is not added to the group's navigation row.
                    if (modifier.custom)
                        Slide(modifier.floatValue, modifier.minValue, modifier.maxValue, groupTransform);

                    // Both firstItem and first point at the first setting toggle, not at the
                    // randomness toggle before it.
                    if (category.firstItem == null)
                        category.firstItem = modifier.toggle;
                    if (first == null)
                        first = modifier.toggle;
                }

                // Each group becomes one row, even when all its settings were skipped and only the
                // randomness toggle remains.
                items.Add(group);

                row ++;
            }
        }
        rows = row;
    }

    /// <summary>
    /// Walks the same categories and group lookups as Build and refreshes each setting's Locked
    /// overlay. Unknown group ids are skipped, and the randomness toggles are not touched.
    /// </summary>
    public override void UpdateLocked()
    {
        for (int c = 0; c < ModifiersList.instance.categories.Count; c++)
        {
            ModifiersList.ModifierCategory category = ModifiersList.instance.categories[c];

            for (int m = 0; m < category.modifierCategories.Length; m++)
            {
                string modifierGroupID = category.modifierCategories[m].id;
                bool ballModifier = category.modifierCategories[m].ballModifier;
                ModifierSettingsGroup modifierGroup = ballModifier ? BallModifiersList.instance[modifierGroupID] : WorldModifiersList.instance[modifierGroupID];
                if (modifierGroup == null) continue;

                for (int i = 0; i < modifierGroup.settings.Length; i++)
                {
                    ModifierSettings modifier = modifierGroup.settings[i];

                    modifier.toggle.transform.FindChild("Locked").gameObject.SetActive(modifier.Locked);
                }
            }
        }
    }

    /// <summary>
    /// The base grid is built first; ModifiersList's links are set afterwards, so any it assigns
    /// replace the base ones.
    /// </summary>
    protected override void BuildNavigation()
    {
        base.BuildNavigation();

        ModifiersList.instance.BuildNavigation();
    }

    Transform Category(string text, Transform parent)
    {
        GameObject heading = Instantiate(categoryPrefab);
        heading.GetComponentInChildren<Text>().text = text;
        heading.gameObject.GetComponent<RectTransform>().SetParent(parent, false);
        return heading.transform;
    }

    /// <summary>
    /// Tinted container that holds a group's heading and its Group.
    /// </summary>
    Transform OuterGroup(Transform parent, Color color)
    {
        GameObject rect = Instantiate(outerGroupPrefab);
        rect.gameObject.GetComponent<RectTransform>().SetParent(parent, false);
        rect.gameObject.GetComponent<Image>().color = color;
        return rect.transform;
    }

    Transform Heading(string text, Transform parent)
    {
        GameObject heading = Instantiate(modifierGroupHeadingPrefab);
        heading.GetComponentInChildren<Text>().text = text;
        heading.gameObject.GetComponent<RectTransform>().SetParent(parent, false);
        return heading.transform;
    }

    Transform Group(Transform parent)
    {
        GameObject rect = Instantiate(groupPrefab);
        rect.gameObject.GetComponent<RectTransform>().SetParent(parent, false);
        return rect.transform;
    }

    /// <summary>
    /// All toggles, randomness and settings alike, come from ballModifierElementPrefab; Background
    /// gets a sprite only when one is given.
    /// </summary>
    Toggle Option(bool startValue, string name, Sprite image, Transform parent)
    {
        GameObject optionObject = Instantiate(ballModifierElementPrefab);
        
        if (image != null)
            optionObject.gameObject.transform.Find("Background").GetComponent<Image>().sprite = image;
        
        Toggle option = optionObject.GetComponent<Toggle>();
        option.isOn = startValue;

        optionObject.GetComponentInChildren<Text>().text = name;

        optionObject.gameObject.GetComponent<RectTransform>().SetParent(parent, false);

        return option;
    }

    Slider Slide(float startValue, float minValue, float maxValue, Transform parent)
    {
        GameObject sliderObject = Instantiate(sliderPrefab);
        
        sliderObject.gameObject.GetComponent<RectTransform>().SetParent(parent, false);

        Slider slider = sliderObject.GetComponent<Slider>();

        // GetComponentInChildren checks the root object first, so these values land on the same
        // Slider that is returned.
        sliderObject.GetComponentInChildren<Slider>().value = startValue;
        sliderObject.GetComponentInChildren<Slider>().minValue = minValue;
        sliderObject.GetComponentInChildren<Slider>().maxValue = maxValue;

        return slider;
    }
}
