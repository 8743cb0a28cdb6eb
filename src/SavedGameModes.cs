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
            return Application.persistentDataPath + "/Presets";
        }
    }

    public void Load()
    {
        this.presets = new List<GameMode>();
        if (!System.IO.Directory.Exists(this.Folder))
        {
            System.IO.Directory.CreateDirectory(this.Folder);
        }
        Debug.LogFormat("Loading presets from {0}...", new object[]
        {
            this.Folder
        });
        string[] files = System.IO.Directory.GetFiles(this.Folder);
        for (int i = 0; i < files.Length; i++)
        {
            string text = files[i];
            GameMode gameMode;
            using (System.IO.FileStream streamReader = System.IO.File.OpenRead(text))
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.XmlResolver = null;
                gameMode = (GameMode)this.xml.Deserialize(System.Xml.XmlReader.Create(streamReader, settings));
            }
            gameMode.isCustom = true;
            this.presets.Add(gameMode);
            int num = Mathf.Max(text.LastIndexOf("/"), text.LastIndexOf("\\")) + 1;
            int num2 = text.LastIndexOf(".");
            this.AddToPresets(text.Substring(num, num2 - num), gameMode, false);
        }
        GameModesUI.instance.BuildUI();
        Debug.LogFormat("Loaded {0} presets!", new object[]
        {
            this.presets.Count
        });
    }

    public void Save(string filename, GameMode mode)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return;
        }
        mode.isCustom = true;
        using (System.IO.FileStream fileStream = System.IO.File.Create(this.Folder + "/" + filename + ".preset"))
        {
            this.xml.Serialize(fileStream, mode);
        }
        GameModes.Settings item = this.AddToPresets(filename, mode, true);
        Debug.LogFormat("Saved preset {0} with list length {1}", new object[]
        {
            filename,
            mode.modifierValues.Length
        });
        base.StartCoroutine(this.WTFRoutineForGrabbingToggle(item));
    }

    private IEnumerator WTFRoutineForGrabbingToggle(GameModes.Settings preset)
    {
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
        if (!GameModes.instance.modes.Any((GameModes.Settings m) => m.description.Equals(name)))
        {
            GameModes.instance.modes.Add(settings);
        }
        else
        {
            GameModes.Settings settings2 = this.Find(name);
            if (settings2 != null)
            {
                settings2.mode = mode;
            }
            settings = settings2;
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
        if (settings != null)
        {
            GameModes.instance.modes.Remove(settings);
            string text = this.Folder + "/" + filename + ".preset";
            if (System.IO.File.Exists(text))
            {
                System.IO.File.Delete(text);
            }
            GameModesUI.instance.BuildUI();
            GameModesUI.instance.first.Select();
        }
    }

    private GameModes.Settings Find(string name)
    {
        return GameModes.instance.modes.Find((GameModes.Settings m) => m.description.Equals(name) && m.mode.isCustom);
    }
}
