/*
 * Holds one season's palette and applies the active season to the scene. ApplySeason recolors
 * every tagged mountain and retints every backdrop. The reset methods replace a season stored on
 * ColorManager with a freshly created one.
 */
using UnityEngine;

[System.Serializable]
public class Season
{
    public Color color1;
    public Color color2;
    public Color[] colorTints;
    public Color groundTint;
    public string Name;
    public int num;

    public Season(Color a, Color b, Color g, string n, int orderNum)
    {
        color1 = a;
        color2 = b;
        groundTint = g;
        Name = n;
        num = orderNum;
    }

    public void ApplySeason()
    {
        GameObject[] mountains = GameObject.FindGameObjectsWithTag("Mountain");
        foreach(GameObject mount in mountains)
        {
            // The colors come from ColorManager's active season, not from this instance's fields.
            mount.transform.Find("Base").GetComponent<SpriteRenderer>().color = ColorManager.instance.GetSeason().color1;
            mount.transform.Find("Layer").GetComponent<SpriteRenderer>().color = ColorManager.instance.GetSeason().color2;
        }

        GameObject[] tintObjs = GameObject.FindGameObjectsWithTag("Backdrop");
        foreach (GameObject backdro in tintObjs)
        {
            // Each call draws a fresh random shade for every backdrop.
            backdro.transform.Find("Base").GetComponent<BackdropScript>().Tint();
        }
    }

    public Season resetSummer()
    {
        // num is set on this instance, while the returned season is the new object from
        // CreateSummer.
        num = 0;
        return ColorManager.instance.Summer = ColorManager.instance.CreateSummer();
    }

    public Season resetAutumn()
    {
        num = 1;
        return ColorManager.instance.Autumn = ColorManager.instance.CreateAutumn();
    }

    public Season resetWinter()
    {
        num = 2;
        return ColorManager.instance.Winter = ColorManager.instance.CreateWinter();
    }

    public Season resetSpring()
    {
        num = 3;
        return ColorManager.instance.Spring = ColorManager.instance.CreateSpring();
    }
}
