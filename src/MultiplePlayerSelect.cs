/*
 * Marks which players a toggle applies to, showing either per-player border images or one
 * all-players border; each method leaves the other kind hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplePlayerSelect : MonoBehaviour {
    public Image allBorder;
    public Image[] images;

    public void SetPlayer(bool onOff, int number = -1)
    {
        // -1 means all four players; any other value indexes images directly.
        if (number == -1)
        {
            for (int i = 0; i < 4; i++)
                images[i].enabled = onOff;
        }
        else
            images[number].enabled = onOff;

        allBorder.enabled = false;
    }

    public void SetAllBorder(bool onOff)
    {
        for (int i = 0; i < 4; i++)
            images[i].enabled = false;

        allBorder.enabled = onOff;
    }
}
