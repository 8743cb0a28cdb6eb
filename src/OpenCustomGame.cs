using UnityEngine;

/// <summary>
/// The main menu's buttons open the custom game's modifiers screen or the game modes screen
/// through this, and it records which one is open.
/// </summary>
public class OpenCustomGame : MonoBehaviour
{
    public enum State { GameModes, Modifiers }

    public static OpenCustomGame instance;

    public State state = State.GameModes;

    void Awake()
    {
        instance = this;
    }

    public void OpenModifiers()
    {
        Open(State.Modifiers);
    }

    public void OpenGameModes()
    {
        Open(State.GameModes);
    }

    void Open(State newState)
    {
        state = newState;
        GameModesUI.instance.Close();
        NewModifiersUI.instance.Close();
        if (state == State.Modifiers)
            NewModifiersUI.instance.Open();
        else
            GameModesUI.instance.Open();
    }
}
