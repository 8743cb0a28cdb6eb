/*
 * Stretches renderer r to cover the main camera's view and renders camera c into its screen-sized
 * target texture once per Redraw request, at the end of a frame.
 */
using UnityEngine;
using System.Collections;

public class BackgroundCamera : MonoBehaviour
{
    public Camera c;
    public Renderer r;
    public GameObject backgroundObj;
    public static BackgroundCamera instance;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateSize();
        
        c.targetTexture.width = Screen.width;
        c.targetTexture.height = Screen.height;
    }

    public void UpdateSize()
    {
        float ratio = (float)Screen.width / (float)Screen.height;
        // The quad matches the orthographic view, so size 5 at 1920x1080 gives 17.78 by 10 units.
        r.transform.localScale = new Vector2(Camera.main.orthographicSize * 2 * ratio, Camera.main.orthographicSize * 2);
        r.gameObject.SetActive(true);

        Redraw();
    }

    public void Redraw()
    {
        StartCoroutine(RenderNextFrame());
    }

    IEnumerator RenderNextFrame()
    {
        // Waiting until frame end means the texture resize after UpdateSize in Start is already
        // applied when c renders.
        yield return new WaitForEndOfFrame();

        c.Render();
    }
}
