/*
 * On circle, re-enables the quick play and custom buttons, focuses quick play and deactivates this
 * object, so it acts once per activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickPlayBack : MonoBehaviour
{ 
    public Controller controller;
    public Button quickPlayButton;
    public Button customButton;

    void Update()
    {
        if (controller.circle)
        {
            this.quickPlayButton.interactable = true;
            this.customButton.interactable = true;
            
            this.quickPlayButton.Select();

            this.gameObject.SetActive(false);
        }
    }

    
}
