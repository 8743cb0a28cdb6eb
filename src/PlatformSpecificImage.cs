/*
 * Sets the UI image's sprite at start for the current platform; any other value leaves the
 * assigned sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformSpecificImage : MonoBehaviour
{
    public Image targetImage;

    public Sprite ouya;

    public Sprite playstation;

    private void Start()
    {
        switch (PlatformSpecificDefinitions.platform)
        {
            case Platform.Ouya:
                this.targetImage.sprite = this.ouya;
                break;
            case Platform.PlayStationWindows:
                this.targetImage.sprite = this.playstation;
                break;
        }
    }
}
