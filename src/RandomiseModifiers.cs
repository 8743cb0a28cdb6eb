/*
 * While the menu is open and r3 reads true, randomises every ball group (first argument true) and
 * every world group (false) on each such frame.
 */
using UnityEngine;

public class RandomiseModifiers : MonoBehaviour {
    public Controller controller;

    public void Update()
    {
        if (GameController.instance.state == GameController.State.Menu && controller.r3)
        {
            foreach (ModifierSettingsGroup group in BallModifiersList.instance.ballModifiers)
                group.SetRandom(true, true, false);
            foreach (ModifierSettingsGroup group in WorldModifiersList.instance.worldModifiers)
                group.SetRandom(false, true, false);
        }
    }
}
