/*
 * Shows the assigned graphic only while OuyaIAP does not report the full version, mirroring
 * ShowIfFullVersion.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowIfNotFullVersion : MonoBehaviour
{
    public Graphic uiElement;
    bool prevEnabled = false;
    bool first = true;

    // Update is called once per frame
    void Update()
    {
        bool fullVersion = !OuyaIAP.instance.IsFullVersion();
        // Writes only on a change or the first frame, so changes made to enabled elsewhere persist
        // between changes.
        if (prevEnabled != fullVersion || first)
        {
            if (uiElement != null)
            {
                uiElement.enabled = fullVersion;
            }            
            prevEnabled = fullVersion;

        }
        first = false;
    }
}
