/*
 * Stores custom game-mode presets as XML files in a Presets folder under persistentDataPath and
 * mirrors them into GameModes.instance.modes, rebuilding GameModesUI after changes. Awake creates
 * the serializer and loads every file. Save writes a file, updates or adds the matching entry, and
 * selects it once the UI has a toggle for it. Delete removes both the entry and the file. Custom
 * entries are matched by description together with isCustom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class SavedGameModes : MonoBehaviour
{
    public const string FOLDER = "Presets";

    public static SavedGameModes instance;

    public List<GameMode> presets;

    private XmlSerializer xml;

    public void Awake()
    {
        SavedGameModes.instance = this;
        this.xml = new XmlSerializer(typeof(GameMode));
        this.Load();
    }

    private string Folder
    {
        get
        {
            return Application.persistentDataPath + "/" + FOLDER;
        }
    }

    public void Load()
    {
        this.presets = new List<GameMode>();
        if (!System.IO.Directory.Exists(this.Folder))
        {
            System.IO.Directory.CreateDirectory(this.Folder);
        }
        Debug.LogFormat("Loading presets from {0}...", this.Folder);
        // Every file in the folder is read, whatever its extension, and deserialized as a
        // GameMode.
        string[] files = System.IO.Directory.GetFiles(this.Folder);
        for (int i = 0; i < files.Length; i++)
        {
            string file = files[i];
            GameMode gameMode;
            using (System.IO.FileStream streamReader = System.IO.File.OpenRead(file))
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // A null XmlResolver keeps the reader from fetching external resources the file
                // refers to.
                settings.XmlResolver = null;
                gameMode = (GameMode)this.xml.Deserialize(System.Xml.XmlReader.Create(streamReader, settings));
            }
            gameMode.isCustom = true;
            this.presets.Add(gameMode);
            // The name is the file name without folder or extension, so ".../Presets/Fast.preset"
            // gives "Fast". Both slash kinds are handled.
            int nameStart = Mathf.Max(file.LastIndexOf("/"), file.LastIndexOf("\\")) + 1;
            int nameEnd = file.LastIndexOf(".");
            // redraw is false here because the UI is rebuilt once after the loop.
            this.AddToPresets(file.Substring(nameStart, nameEnd - nameStart), gameMode, false);
        }
        GameModesUI.instance.BuildUI();
        Debug.LogFormat("Loaded {0} presets!", this.presets.Count);
    }

    public void Save(string filename, GameMode mode)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return;
        }
        mode.isCustom = true;
        // File.Create replaces an existing preset with the same name.
        using (System.IO.FileStream fileStream = System.IO.File.Create(this.Folder + "/" + filename + ".preset"))
        {
            this.xml.Serialize(fileStream, mode);
        }
        GameModes.Settings preset = this.AddToPresets(filename, mode, true);
        Debug.LogFormat("Saved preset {0} with list length {1}", filename, mode.modifierValues.Length);
        base.StartCoroutine(this.WTFRoutineForGrabbingToggle(preset));
    }

    private IEnumerator WTFRoutineForGrabbingToggle(GameModes.Settings preset)
    {
        // The toggle is assigned by the UI rebuild, so this polls each frame until it exists
        // before selecting and applying the preset.
        while (preset.toggle == null)
        {
            yield return new WaitForEndOfFrame();
        }
        preset.toggle.Select();
        preset.Apply(true, false);
        preset.callback.Invoke(true);
        yield break;
    }

    private GameModes.Settings AddToPresets(string name, GameMode mode, bool redraw = false)
    {
        GameModes.Settings settings = new GameModes.Settings();
        settings.description = name;
        settings.mode = mode;
        // A new name appends a fresh entry. An existing name updates the custom entry with that
        // name and returns it. If the name belongs only to a non-custom entry, Find yields null,
        // and null is returned.
        if (!GameModes.instance.modes.Any(m => m.description.Equals(name)))
        {
            GameModes.instance.modes.Add(settings);
        }
        else
        {
            GameModes.Settings existing = this.Find(name);
            if (existing != null)
            {
                existing.mode = mode;
            }
            settings = existing;
        }
        if (redraw)
        {
            GameModesUI.instance.BuildUI();
        }
        return settings;
    }

    public void Delete(string filename)
    {
        GameModes.Settings settings = this.Find(filename);
        // Find matches only custom entries, so built-in modes are never removed.
        if (settings != null)
        {
            GameModes.instance.modes.Remove(settings);
            string path = this.Folder + "/" + filename + ".preset";
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
            GameModesUI.instance.BuildUI();
            GameModesUI.instance.first.Select();
        }
    }

    private GameModes.Settings Find(string name)
    {
        return GameModes.instance.modes.Find(m => m.description.Equals(name) && m.mode.isCustom);
    }
}
