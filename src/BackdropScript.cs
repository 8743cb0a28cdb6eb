/*
 * Sizes a backdrop sprite at random and tints it a darker shade of the current season's first
 * color; Season.ApplySeason calls Tint again when the season changes.
 */
using UnityEngine;

public class BackdropScript : MonoBehaviour {
    public Color backdropColor;
    // Use this for initialization
    void Start () {
        float scaleX = Random.Range(.7f, .9f);
        float scaleY = Random.Range(.4f, .9f);
        transform.localScale = new Vector3(scaleX, scaleY, scaleX);

        Tint();
	}

    public void Tint () {
        var backdropColorDifference = Random.Range(.6f, .9f);
        // The gray factor scales only RGB, so 0.75 turns (1, 0.5, 0.2) into (0.75, 0.375, 0.15)
        // and alpha stays 1.
        GetComponent<SpriteRenderer>().color = ColorManager.instance.currentSeason.color1 * new Color(backdropColorDifference, backdropColorDifference, backdropColorDifference, 1);
    }
}
