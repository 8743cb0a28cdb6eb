/*
 * Drives a four-step custom game menu. L1 and R1 move between panels: the crumb being left is
 * dimmed and its panel hidden, then the new crumb is brightened, its panel shown and its chosen
 * control focused. Circle, unless L2 is held, re-enables the first three main menu buttons, which
 * Start disables.
 */
using UnityEngine;
using UnityEngine.UI;

public class BreadCrumbMenu : MonoBehaviour
{
    public Button[] breadCrumbButtons;
    public Button[] mainMenuButtons;
    public GameObject[] customGameMenuPanels;
    public Selectable[] focusOnOpen;
    public Controller controller;
    /// <summary>
    /// Panel indices run from 0 to 3, so the crumb, panel and focus arrays each need at least four
    /// entries.
    /// </summary>
    private int CUSTOM_GAME_MENU_NAVIGATE_MIN = 0;
    private int CUSTOM_GAME_MENU_NAVIGATE_MAX = 3;
    private Color[] selectedButtonColor = new Color[4];
    private Color[] nonSelectedButtonColor = new Color[4];
    /// <summary>
    /// Index of the open panel; it starts at 0, matching the navigate(0) call in Start.
    /// </summary>
    private int customGameMenuNavigateKey;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i <= CUSTOM_GAME_MENU_NAVIGATE_MAX; i++)
        {
            // Both colours keep the button's own tint and differ only in alpha: 1 when selected,
            // 0.5 otherwise.
            this.selectedButtonColor[i] = this.breadCrumbButtons[i].image.color;
            this.nonSelectedButtonColor[i] = this.breadCrumbButtons[i].image.color;
            this.selectedButtonColor[i].a = 1f;
            this.nonSelectedButtonColor[i].a = .5f;

            // Crumb 0 keeps its original colour here; navigate(0) below gives it full alpha.
            if (i != 0)
            {
                this.breadCrumbButtons[i].image.color = this.nonSelectedButtonColor[i];
            }
        }

        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            mainMenuButtons[i].interactable = false;
        }

        navigate(0);
    }

    // Update is called once per frame
    void Update()
    {
        // The bound is checked before decrementing, so the index never drops below 0.
        if (controller.l1 && customGameMenuNavigateKey - 1 >= CUSTOM_GAME_MENU_NAVIGATE_MIN)
        {
            this.customGameMenuNavigateKey--;
            this.navigateBackwardCustomGameMenu(this.customGameMenuNavigateKey);
        }

        // The index is likewise checked before incrementing, so it never rises past 3.
        if (controller.r1 && customGameMenuNavigateKey + 1 <= CUSTOM_GAME_MENU_NAVIGATE_MAX)
        {
            this.customGameMenuNavigateKey++;
            this.navigateForwardCustomGameMenu(this.customGameMenuNavigateKey);
        }

        if (controller.circle)
        {
            if (!controller.l2_hold)//No to modifiers TAP a modifier is no longer an option after removing the bread crumb
            {
                this.back();
            }
        }
    }


    private void navigateBackwardCustomGameMenu(int navigationKey)
    {
        // The index has already been decremented, so +1 is the panel being left.
        this.breadCrumbButtons[navigationKey + 1].image.color = this.nonSelectedButtonColor[navigationKey + 1];
        this.customGameMenuPanels[navigationKey + 1].SetActive(false);
        this.navigate(navigationKey);
    }

    private void navigateForwardCustomGameMenu(int navigationKey)
    {
        // The index has already been incremented, so -1 is the panel being left.
        this.breadCrumbButtons[navigationKey - 1].image.color = this.nonSelectedButtonColor[navigationKey - 1];
        this.customGameMenuPanels[navigationKey - 1].SetActive(false);
        this.navigate(navigationKey);
    }

    private void navigate(int navigationKey)
    {
        this.breadCrumbButtons[navigationKey].image.color = this.selectedButtonColor[navigationKey];
        this.customGameMenuPanels[navigationKey].SetActive(true);

        // Focus slots can be left empty for panels that need no initial selection.
        if (focusOnOpen[navigationKey] != null)
        {
            focusOnOpen[navigationKey].Select();
        }
    }

    private void back()
    {
        // Only three buttons are re-enabled, so mainMenuButtons needs at least three entries.
        for (int i = 0; i <= 2; i++)
        {
            this.mainMenuButtons[i].interactable = true;
        }
    }
}
