/*
 * Sets the SpriteRenderer's sprite at start for the current platform; any other value leaves the
 * assigned sprite.
 */
using UnityEngine;

public class PlatformSpecificSprite : MonoBehaviour
{
    public SpriteRenderer targetSprite;

    public Sprite ouya;

    public Sprite playstation;

    private void Start()
    {
        switch (PlatformSpecificDefinitions.platform)
        {
            case Platform.Ouya:
                this.targetSprite.sprite = this.ouya;
                break;
            case Platform.PlayStationWindows:
                this.targetSprite.sprite = this.playstation;
                break;
        }
    }
}
