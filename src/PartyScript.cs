/*
 * Cycles colours over groups of tagged sprites. All sprites under one tag share a colour, offset
 * by the tag's index in the colour list, and the whole pattern shifts one step every tenth of a
 * second while enabled.
 */
using UnityEngine;
using System.Collections;

public class PartyScript : MonoBehaviour
{
    public string[] tags = { "Party-P", "Party-A", "Party-R", "Party-T", "Party-Y" };
    public Color[] colours;
    private SpriteRenderer[][] lights; //2D array each array contains sprites with 'tags[i]' tag

    private int currentColour = 0;

    void OnEnable()
    {
        //set up lights array
        lights = new SpriteRenderer[tags.Length][];
        for (int i = 0; i < lights.Length; i++)
        {
            // Lights are looked up only on enable, so sprites tagged later are not coloured until
            // the next enable.
            GameObject[] temp = GameObject.FindGameObjectsWithTag(tags[i]);
            lights[i] = new SpriteRenderer[temp.Length];
            for (int j = 0; j < temp.Length; j++)
            {
                lights[i][j] = temp[j].transform.GetComponent<SpriteRenderer>();
            }
        }

        StartCoroutine(UpdateColoursEverySecond());
    }

    IEnumerator UpdateColoursEverySecond()
    {
        while (true)
        {
            SetColours();
            // Example: with five colours and currentColour 4, tag 0 gets colour 4 and tag 1 gets
            // colour 0; on the next tick the index wraps to 0.
            this.currentColour = (currentColour + 1) % colours.Length;

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void SetColours()
    {
        //set the lights
        for (int i = 0; i < lights.Length; i++)
        {
            foreach (SpriteRenderer s in lights[i])
            {
                s.color = colours[(currentColour + i) % colours.Length];
            }
        }
    }


}
