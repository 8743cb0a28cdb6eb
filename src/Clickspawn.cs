/*
 * Each left mouse press spawns a copy of Brick at the cursor with a random width, gives it a mass
 * scaled to its area, and destroys it 1.4 seconds later.
 */
using UnityEngine;

public class Clickspawn : MonoBehaviour {

    public GameObject Brick;

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            // Adding 10 to z gives ScreenToWorldPoint a depth of 10 units in front of the camera.
            GameObject NewBrick = (GameObject)Instantiate(Brick, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0f,0f,10f)), Brick.transform.rotation);
            NewBrick.transform.Rotate(0f, 0f, Random.Range(0, 0));
            NewBrick.transform.localScale = new Vector3(Random.Range(1f, 2f), 0.6f, 1f) * 0.4f;
            // Mass is area times 5: a width factor of 1.5 gives x 0.6 and y 0.24, so mass 0.72.
            NewBrick.GetComponent<Rigidbody2D>().mass = NewBrick.transform.localScale.x * NewBrick.transform.localScale.y * 5f;
            Object.Destroy(NewBrick, 1.4f);
        }
    }
}
