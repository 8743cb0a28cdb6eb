/*
 * Shows the assigned graphic only while OuyaIAP reports the full version, checking every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowIfFullVersion : MonoBehaviour
{
    public Graphic uiElement;
    bool prevEnabled = false;
	bool first = true;

	// Update is called once per frame
	void Update ()
    {
		bool fullVersion = OuyaIAP.instance.IsFullVersion ();
		// The first frame always writes, because prevEnabled starts false.
		if (prevEnabled != fullVersion || first) {
            if (uiElement != null)
            {
				uiElement.enabled = fullVersion;
			}            
			prevEnabled = fullVersion;

		}
		first = false;
	}
}
