/*
 * Shows one title-and-text popup at a time, fades it along an animation curve and queues later
 * popups. Popup either refreshes the one on screen, updates a queued one with the same title, or
 * enqueues a new one. Update starts the next queued popup once the current one has run long
 * enough.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Notification : MonoBehaviour {
    public Text upperSmallText;
    public Text lowerBigText;

    public Image line;

    public Color baseColour;

    public AnimationCurve fadeRate;

    private float popupTime;

    private Queue<PopupInfo> queue = new Queue<PopupInfo>(10);

    /// <summary>
    /// -10 makes the start look long after any popup, so the first queued popup shows at once.
    /// </summary>
    void Start() { popupTime = -10; }

    public void Popup(string smallTitle, string bigText) {
        // When the title matches the one on screen, the text is replaced and the fade restarts
        // instead of queueing.
        if (upperSmallText.text == smallTitle)
        {
            popupTime = Time.timeSinceLevelLoad;
            lowerBigText.text = bigText;
        }
        else
        {
            // A queued popup with the same title just takes the newer text, so that title shows
            // only once.
            foreach(PopupInfo popup in queue)
                if (popup.smallTitle == smallTitle)
                {
                    popup.bigText = bigText;
                    return;
                }
            queue.Enqueue(new PopupInfo(smallTitle, bigText));
        }
    }

    public void PopupNow(PopupInfo popup)
    {
        popupTime = Time.timeSinceLevelLoad;
        upperSmallText.text = popup.smallTitle;
        lowerBigText.text = popup.bigText;
    }

    public class PopupInfo
    {
        public PopupInfo(string s, string b) { smallTitle = s; bigText = b; }
        public string smallTitle, bigText;
    }

    void Update()
    {
        float time = Time.timeSinceLevelLoad - popupTime;
        // Scales elapsed seconds by about 2/3, so tpp passes 0.75 after 1.125 seconds, when a
        // queued popup may take over.
        float tpp = time * 0.666667f;

        if (queue.Count > 0 && tpp > 0.75f)
        {
            PopupNow(queue.Dequeue());

            AudioManager.instance.PlayNotification();

            tpp = 0;
        }

        Color current = baseColour;
        current.a = fadeRate.Evaluate(tpp);
        upperSmallText.color = current;
        lowerBigText.color = current;
        line.color = current;
    }
}
