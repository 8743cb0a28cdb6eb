/*
 * Drops random junk from the top of the screen: first 5 to 10 s after level load, then every 1 to
 * 2 s.
 */
using System;
using UnityEngine;

public class SkyJunk : MonoBehaviour
{
    public GameObject[] junkList;

    private float timeToDrop;

    private void Start()
    {
        this.timeToDrop = Time.timeSinceLevelLoad + UnityEngine.Random.Range(5f, 10f);
    }

    private void Update()
    {
        Rect rect = Utils.ScreenRectInWorldCoords();
        if (Time.timeSinceLevelLoad > this.timeToDrop)
        {
            this.timeToDrop = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 2f);
            GameObject junk = UnityEngine.Object.Instantiate<GameObject>(this.junkList[UnityEngine.Random.Range(0, this.junkList.Length)]);
            // Spawns at a random x, 10 units below the top edge. Scale is 1 to 10, mass equals
            // scale, spin torque is random, and the first child's sprite is tinted gray.
            junk.transform.position = new Vector2(UnityEngine.Random.Range(rect.xMin, rect.xMax), rect.yMax - 10f);
            float size = UnityEngine.Random.Range(1f, 10f);
            junk.transform.localScale = new Vector3(size, size, size);
            junk.AddComponent<Rigidbody2D>();
            junk.GetComponent<Rigidbody2D>().mass = size;
            junk.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-10f, 10f));
            junk.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.gray;
            junk.SetActive(true);
        }
    }
}
