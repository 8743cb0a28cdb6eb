/*
 * Rebuilds the scenery: Awake destroys every object tagged Mountain or Backdrop and resets this
 * transform, then StartNot spawns fourteen mountains into the foreground layer and six
 * tree-covered backdrops into the background layer. Each spawn gets a lower sorting order than the
 * one before, so earlier ones draw above later ones, and finally this transform is scaled and
 * shifted.
 */
using UnityEngine;

public class MountainSpawner : MonoBehaviour {
    public GameObject g;
    public GameObject backdrop;
    public GameObject backgroundLayer;
    public GameObject foregroundLayer;
    public float mountainReverseModifier;
    public float mountainWidthVariability;

    public void Awake()
    {
        DeleteTerrain();
        StartNot();
    }

    public void StartNot () {
        // One draw decides for all fourteen mountains whether they are mirrored; values above 0.5
        // mirror them.
        mountainReverseModifier = Random.Range(0, 1f);
        mountainWidthVariability = Random.Range(1, 2f);

        var order = 15;

        // Orders run from 15 down to 2, and each Layer sits one above its Base, so mountain 1 uses
        // 15 and 16.
        for (var i = 1; i <= 14; i++)
        {
            CreateMountain(i, order);
            order-=1;
        }
        order = 5;
        // Backdrop orders run from 5 down to 0.
        for (var i = 1; i <= 6; i++)
        {
            CreateBackdrop(i, order);
            order-=1;
        }

        transform.localScale = new Vector3(10, 10, 10);
        transform.localPosition = new Vector2(-90, 0);
    }

    void CreateMountain(int x, int j)
    {
        var mountain = Instantiate(g);
        mountain.transform.parent = foregroundLayer.transform;
        // Mountain 3 lands between x 3.5 and 7.5; the 2.5 step is smaller than the 4-unit jitter,
        // so neighbours can overlap.
        mountain.transform.position = new Vector3(Random.Range(-4f, 0f) + x * 2.5f, Random.Range(-5, -5.5f), 0);
        mountain.transform.Find("Base").GetComponent<SpriteRenderer>().sortingOrder = j;
        mountain.transform.Find("Layer").GetComponent<SpriteRenderer>().sortingOrder = j + 1;
        if (mountainReverseModifier > .5f) {
            // Redrawn for each mountain, so each gets its own width of 1 to 2 times, negated,
            // which also mirrors it.
            mountainWidthVariability = Random.Range(-2f, -1f);
            mountain.transform.localScale = new Vector3(mountainWidthVariability, 1, 1);
        }
    }

    void CreateBackdrop(int x, int j)
    {
        var backdropInstance = Instantiate(backdrop);
        backdropInstance.transform.parent = backgroundLayer.transform;
        backdropInstance.transform.position = new Vector3(Random.Range(-7f, 0f) + x * 5, -3f, 0);
        backdropInstance.transform.Find("Base").GetComponent<SpriteRenderer>().sortingOrder = j;
        // Trees are placed here, right after Instantiate and before the new instance's Start has
        // run.
        backdropInstance.GetComponent<TreeScript>().PlaceRandomTrees();
    }

    public void DeleteTerrain()
    {
        var mountains = GameObject.FindGameObjectsWithTag("Mountain");
        foreach (GameObject mount in mountains)
            DestroyImmediate(mount);
        var backdrops = GameObject.FindGameObjectsWithTag("Backdrop");
        foreach (GameObject backdro in backdrops)
            DestroyImmediate(backdro);
        transform.localPosition = new Vector2(0, 0);
        transform.localScale = new Vector3(1, 1, 1);
    }
}
