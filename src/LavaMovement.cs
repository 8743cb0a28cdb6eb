using UnityEngine;

/// <summary>
/// A screen hazard (the RisingLava or FallingLava object) that, while enabled, moves along direction
/// by speed per second until it is maxDistance from where it started.
/// </summary>
public class LavaMovement : MonoBehaviour
{
    public float speed;
    public float maxDistance;
    public Vector3 direction = Vector3.up;
    public new Collider2D collider;

    private Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        float travelled = (transform.position - startPosition).magnitude;
        if (travelled < maxDistance)
        {
            transform.position += direction * Mathf.Min(speed * Time.deltaTime, maxDistance - travelled);
        }
    }

    public void Reset()
    {
        transform.position = startPosition;
    }
}
