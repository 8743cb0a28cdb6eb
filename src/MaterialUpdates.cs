using UnityEngine;

/// <summary>
/// Sits on the main camera and hosts the trail modifiers' coroutines, which outlive any one ball.
/// </summary>
public class MaterialUpdates : MonoBehaviour
{
}
