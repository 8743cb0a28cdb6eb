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
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.junkList[UnityEngine.Random.Range(0, this.junkList.Length)]);
            gameObject.transform.position = new Vector2(UnityEngine.Random.Range(rect.xMin, rect.xMax), rect.yMax - 10f);
            float num = UnityEngine.Random.Range(1f, 10f);
            gameObject.transform.localScale = new Vector3(num, num, num);
            gameObject.AddComponent<Rigidbody2D>();
            gameObject.GetComponent<Rigidbody2D>().mass = num;
            gameObject.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-10f, 10f));
            gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.gray;
            gameObject.SetActive(true);
        }
    }
}
