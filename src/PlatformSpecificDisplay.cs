/*
 * Hides its GameObject at start unless it is flagged for the current platform.
 */
using UnityEngine;

public class PlatformSpecificDisplay : MonoBehaviour
{
    public bool ouya;

    public bool playstation;

    private void Start()
    {
        // Reads the platform in Start, so PlatformSpecificDefinitions must have set it first.
        switch (PlatformSpecificDefinitions.platform)
        {
            case Platform.Ouya:
                if (!this.ouya)
                {
                    base.gameObject.SetActive(false);
                }
                break;
            case Platform.PlayStationWindows:
                if (!this.playstation)
                {
                    base.gameObject.SetActive(false);
                }
                break;
        }
    }
}
