/*
 * Holds the four seasons and colours the scene by the current one. Awake builds Summer, Autumn,
 * Winter and Spring, starts on Summer and publishes itself as instance. Other code picks a season
 * by index or at random, then calls ResetTerrain or ResetColors to apply it. The hazard sprites
 * are tinted separately and do not depend on the season.
 */
using UnityEngine;

/// <summary>
/// Holds the four seasons and the current one, and colours the ground, the scenery and the screen
/// hazards by it.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static ColorManager instance;

    public Season Summer, Autumn, Winter, Spring;
    public Season currentSeason;

    public Renderer terrain;
    public SpriteRenderer risingLava, fallingLava;
    public Color lavaColour = new Color(1f, 0.3f, 0f);
    public Color skyFallColour = new Color(0.5f, 0.2f, 0.6f);
    public Color letterboxColour = Color.black;

    void Awake()
    {
        // If more than one ColorManager wakes, the last one to run Awake is the instance.
        instance = this;
        Summer = CreateSummer();
        Autumn = CreateAutumn();
        Winter = CreateWinter();
        Spring = CreateSpring();
        currentSeason = Summer;
    }

    public Season CreateSummer()
    {
        return new Season(new Color(0.35f, 0.6f, 0.3f), new Color(0.5f, 0.75f, 0.4f), new Color(0.3f, 0.7f, 0.2f), "Summer", 0);
    }

    public Season CreateAutumn()
    {
        return new Season(new Color(0.7f, 0.4f, 0.2f), new Color(0.85f, 0.6f, 0.3f), new Color(0.6f, 0.5f, 0.2f), "Autumn", 1);
    }

    public Season CreateWinter()
    {
        return new Season(new Color(0.75f, 0.8f, 0.9f), new Color(0.95f, 0.95f, 1f), new Color(0.9f, 0.95f, 1f), "Winter", 2);
    }

    public Season CreateSpring()
    {
        return new Season(new Color(0.5f, 0.75f, 0.5f), new Color(0.95f, 0.75f, 0.85f), new Color(0.45f, 0.8f, 0.35f), "Spring", 3);
    }

    public Season GetSeason()
    {
        return currentSeason;
    }

    public void SetSeason(int num)
    {
        Season[] seasons = { Summer, Autumn, Winter, Spring };
        // Out-of-range numbers are clamped rather than rejected, so SetSeason(7) gives Spring and
        // SetSeason(-1) gives Summer. The array order matches the index each Create method passes
        // to its Season.
        currentSeason = seasons[Mathf.Clamp(num, 0, seasons.Length - 1)];
    }

    public void SetRandomSeason()
    {
        // The int overload leaves out its maximum, so this picks 0 to 3, one of the four seasons.
        SetSeason(Random.Range(0, 4));
    }

    public void ResetTerrain()
    {
        // This reads currentSeason, so calling it before SetSeason repaints the ground with the
        // old season.
        terrain.material.color = currentSeason.groundTint;
    }

    public void ResetColors()
    {
        currentSeason.ApplySeason();
    }

    public void SetSkyFall()
    {
        fallingLava.color = skyFallColour;
    }

    public void SetLava()
    {
        risingLava.color = lavaColour;
    }

    public void SetLetterbox()
    {
        // Both sprites are overwritten here, while SetLava and SetSkyFall each recolour only one.
        // After a letterbox, calling SetLava leaves the falling sprite black.
        risingLava.color = letterboxColour;
        fallingLava.color = letterboxColour;
    }
}
