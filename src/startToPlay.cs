/*
 * Holds a controller reference, and its per-frame update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class startToPlay : MonoBehaviour
{
    public Controller controller;

    public void Update()
    {
    }
}
