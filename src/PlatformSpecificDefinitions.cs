/*
 * Sets the platform to Ouya in a static field that other components read in their Start.
 */
using UnityEngine;

public class PlatformSpecificDefinitions : MonoBehaviour
{
    public static Platform platform;

    public void Start()
    {
        PlatformSpecificDefinitions.platform = Platform.Ouya;
    }
}
