/*
 * Gives keyboard or controller focus to this object's button when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedButtonOnStart : MonoBehaviour
{
    private void Start()
    {
        var comp = GetComponent<Button>();
        comp.Select();
    }

    private void Update()
    {

    }
}
