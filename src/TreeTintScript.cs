/*
 * Tints a tree sprite with the current season's first color, darkened by at most ten percent; a
 * factor of 0.95 keeps 95 percent of each channel.
 */
using UnityEngine;

public class TreeTintScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
        Tint();
    }
    
    public void Tint()
    {
        var colorDifference = Random.Range(.9f, 1f);
        GetComponent<SpriteRenderer>().color = ColorManager.instance.currentSeason.color1 * new Color(colorDifference, colorDifference, colorDifference, 1);
    }
}
