/*
 * Scatters tree prefabs under a backdrop's Base child in two passes, one along the segment from v1
 * to v2 and one from v2 to v3, with treeChance trees in each pass.
 */
using UnityEngine;

public class TreeScript : MonoBehaviour {
    public GameObject v1, v2, v3;
    public GameObject tree;
    public Color seasonColor;
    public int treeChance;

    public void Start()
    {
        seasonColor = ColorManager.instance.currentSeason.color1;
        // The integer overload gives 8 to 29 trees per pass, twice that in all.
        treeChance = Random.Range(8, 30);
    }

    /// <summary>
    /// When this runs before Start, as it does from MountainSpawner, treeChance still holds its
    /// inspector value.
    /// </summary>
    public void PlaceRandomTrees () {
        var treePiece = 0;
        while (treePiece < treeChance)
        {
            var a = (GameObject)Instantiate(tree, gameObject.transform.position, gameObject.transform.rotation);
            a.transform.parent = gameObject.transform.Find("Base");
            // One below Base's order, so each tree draws behind the Base sprite.
            a.transform.Find("Tree").GetComponent<SpriteRenderer>().sortingOrder = gameObject.transform.Find("Base").GetComponent<SpriteRenderer>().sortingOrder - 1;
            // Set after parenting, so the point is local to Base; t = 0.25 puts the tree a quarter
            // of the way from v1 to v2.
            a.transform.localPosition = Vector3.Lerp(v1.transform.localPosition, v2.transform.localPosition, Random.Range(0.0f, 1.0f));
            var scaleVar = Random.Range(.7f, 1.5f);
            // This multiplies the prefab's own scale, so a factor of 1.2 on a scale of 0.5 gives
            // 0.6.
            a.transform.localScale = Vector3.Scale(a.transform.localScale, new Vector3(scaleVar, scaleVar, scaleVar));
            // Both the root and its Tree child take the backdrop's layer, since children do not
            // inherit layers.
            a.layer = gameObject.layer;
            a.transform.Find("Tree").gameObject.layer = gameObject.layer;
            treePiece++;
        }

        treePiece = 0;

        while (treePiece < treeChance)
        {
            var a = (GameObject)Instantiate(tree, gameObject.transform.position, gameObject.transform.rotation);
            a.transform.parent = gameObject.transform.Find("Base");
            a.transform.Find("Tree").GetComponent<SpriteRenderer>().sortingOrder = gameObject.transform.Find("Base").GetComponent<SpriteRenderer>().sortingOrder - 1;
            a.transform.localPosition = Vector3.Lerp(v2.transform.localPosition, v3.transform.localPosition, Random.Range(0.0f, 1.0f));
            var scaleVar = Random.Range(.7f, 1.5f);
            a.transform.localScale = Vector3.Scale(a.transform.localScale, new Vector3(scaleVar, scaleVar, scaleVar));
            a.layer = gameObject.layer;
            a.transform.Find("Tree").gameObject.layer = gameObject.layer;
            treePiece++;
        }
    }
}
