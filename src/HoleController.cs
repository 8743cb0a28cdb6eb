/*
 * Keeps the holes of the current terrain and the player numbers of sunk balls, reached through a
 * static instance. Reset destroys every listed hole and clears both lists. AddHole either
 * registers an existing object or spawns a hole from the prefab across a rectangle's width.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoleController : MonoBehaviour
{

    public static HoleController instance;
    public GameObject holePrefab;
    public bool systemOn;
    public List<Hole> holes = new List<Hole>();
  
    public List<int> sunkBalls = new List<int>();

    void Awake()
    {
        instance = this;
        // Reset in Awake destroys any holes assigned in the inspector.
        Reset();
    }

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
    }


    public void Reset()
    {
        foreach (Hole hole in holes)
        {
            Destroy(hole.gameObject);
        }
        holes.Clear();
        sunkBalls.Clear();
    }

    public void AddHole(GameObject hole)
    {
        holes.Add(hole.GetComponent<Hole>());
    }

    public void AddHole(Rect extents)
    {
        //position in the exact middle of the extents
        GameObject hole = (GameObject)Instantiate(holePrefab, new Vector2(extents.center.x, extents.yMin - 12f), Quaternion.identity);
        holes.Add(hole.GetComponent<Hole>());
        hole.GetComponent<BoxCollider2D>().size = new Vector2(extents.width, 20);
        hole.transform.parent = Terraformer.instance.transform; //so that it is destroyed when the terrain is regenerated

        Stars.instance.parentPos = this.transform.position;
    }

    public void BallSunk(BallControl ball)
    {
        // Duplicates are not checked here; Hole keeps its own per-hole list to avoid double sinks.
        sunkBalls.Add(ball.playerNumber);
    }


    public void turnOnStars() {
        Stars.instance.Init();
    }

    public void turnOffStars()
    {
        Stars.instance.turnOff();
    }


   


}
