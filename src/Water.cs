using UnityEngine;

/// <summary>
/// A water surface of columns across its width. Splash pushes the column at x, and every column
/// springs back to rest.
/// </summary>
public class Water : MonoBehaviour
{
    public float width = 10;
    public int columns = 20;
    public float springiness = 0.02f;
    public float damping = 0.04f;

    [HideInInspector] public float[] heights;
    private float[] speeds;

    void Awake()
    {
        heights = new float[columns];
        speeds = new float[columns];
    }

    public void Splash(float x, float velocity)
    {
        int column = Mathf.Clamp(Mathf.RoundToInt((x - transform.position.x) / width * (columns - 1)), 0, columns - 1);
        speeds[column] = velocity;
    }

    void FixedUpdate()
    {
        for (int i = 0; i < columns; i++)
        {
            speeds[i] += -springiness * heights[i] - speeds[i] * damping;
            heights[i] += speeds[i];
        }
    }
}
