/*
 * Picks one of four matching base and layer sprite pairs for a mountain and scales both children
 * by the same random amount, so the layer stays aligned over the base.
 */
using UnityEngine;

public class MountainScript : MonoBehaviour {
    public Sprite base1, base2, base3, base4;
    public Sprite layer1, layer2, layer3, layer4;
    public Sprite[] baseArray;
    public Sprite[] layerArray;
    public int chosenSprite;

	// Use this for initialization
	void Start () {
        // Both arrays have five slots with the fourth sprite repeated last, so a given index
        // yields a matching base and layer pair.
        baseArray = new Sprite[5];
        layerArray = new Sprite[5];

        baseArray[0] = base1;
        baseArray[1] = base2;
        baseArray[2] = base3;
        baseArray[3] = base4;
        baseArray[4] = base4;
        layerArray[0] = layer1;
        layerArray[1] = layer2;
        layerArray[2] = layer3;
        layerArray[3] = layer4;
        layerArray[4] = layer4;

        // The integer overload excludes the upper bound, so the index is 0 to 3.
        chosenSprite = Random.Range(0, 4);
        var baselayer = transform.Find("Base").gameObject;
        baselayer.GetComponent<SpriteRenderer>().sprite = baseArray[chosenSprite];
        float scaleX = Random.Range(.6f, .7f);
        float scaleY = Random.Range(.4f, .7f);
        // Z reuses the X scale.
        baselayer.transform.localScale = new Vector3(scaleX, scaleY, scaleX);

        var layerbase = transform.Find("Layer").gameObject;
        layerbase.GetComponent<SpriteRenderer>().sprite = layerArray[chosenSprite];
        layerbase.transform.localScale = new Vector3(scaleX, scaleY, scaleX);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
