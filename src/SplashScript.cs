/*
 * Runs the splash sequence. The logo texture fades in through OnGUI, waits for a delay or any key,
 * then fades out, and EndSplash reveals the title canvases, restores the menu logo and removes
 * this component. Update advances alpha according to the state. OnGUI draws the texture and moves
 * the state from fade-in to waiting once alpha passes 1, switching on the background and main menu
 * canvases. Pressing X at any point ends the splash at once, redraws the background camera and
 * sets the game state to TitleSafe.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScript : MonoBehaviour
{

    public int guiDepth;
    public float waitTime = .5f;
    public bool waitForInput;
    public bool startAutomatically = true;
    private float timeFadingInFinished = 0f;
    public float lerpTime = 1f;
    public Canvas mainMenuCanvas;
    public Canvas titleSafeCanvas;
    public GameObject graphicalAwesome;
    public GameObject logo;
    public Vector3 logoOriginalPosition = new Vector3();
    public Vector3 logoNewPosition =  new Vector3();
    public float currentLerpTime;

    enum FadeStatus
    {
        Paused,
        FadeIn,
        FadeWaiting,
        FadeOut,
        FadeCanvas
    }
    /// <summary>
    /// Paused leaves alpha alone until StartSplash sets FadeIn, and Update does nothing in
    /// FadeCanvas either.
    /// </summary>
    private FadeStatus status = FadeStatus.FadeIn;

    public Texture2D splashLogo;
    private Rect splashLogoPos = new Rect();

    public float alpha = 0.0f;
    private float canvasAlpha = 0f;
    public float fadeSpeed = 0.5f;
    public float canvasFadeSpeed = 0.8f; //How fast the MainMenuCanvas fades in
    public float logoLerp;
    public float logoLerpSpeed = 0.10f;

    public bool skipped = false;

    public enum LogoPositioning
    {
        Centered,
        Stretched
    };
    public LogoPositioning logoPositioning = LogoPositioning.Centered;



    void Start()
    {
        AudioManager.instance.PlayMenuMusic();

        // The logo's resting position is saved before it is moved to local y 300 and hidden;
        // EndSplash puts it back.
        this.logoOriginalPosition = logo.transform.localPosition;
        this.logoNewPosition = new Vector3(logo.transform.localPosition.x, 300, logo.transform.localPosition.z);

        logo.transform.localPosition = logoNewPosition;
        logo.SetActive(false);

        //Switch off the canvases at the start
        titleSafeCanvas.gameObject.SetActive(false);
        mainMenuCanvas.gameObject.SetActive(false);
        graphicalAwesome.gameObject.SetActive(false);

        //Set the alpha of the MainMenuCanvas to 0
        mainMenuCanvas.GetComponent<CanvasGroup>().alpha = 0;

        if (startAutomatically)
        {
            status = FadeStatus.FadeIn;
        }
        else
        {
            status = FadeStatus.Paused;
        }

        //Sets the position of rendering the image
        if (logoPositioning == LogoPositioning.Centered)
        {
            //If the img is centered on the page, calculate the rectangle with the dimensions based on the ratio
            splashLogoPos.width = Screen.width;
            // This uses integer division. Example: a 1920x1080 screen and a 1000x500 texture give
            // a 1920x960 rectangle at y 60, centred vertically.
            splashLogoPos.height = (Screen.width * splashLogo.height) / splashLogo.width;
            splashLogoPos.x = 0;
            splashLogoPos.y = (Screen.height * 0.5f) - (splashLogoPos.height * 0.5f);
        }
        else
        {
            // If not centered, stretch the rectangle to fit the full screen
            splashLogoPos.x = 0;
            splashLogoPos.y = 0;
            splashLogoPos.width = Screen.width;
            splashLogoPos.height = Screen.height;
        }
    }

    //Function to route the call from external scripts
    public void StartSplash()
    {
        status = FadeStatus.FadeIn;
    }

    //Function to call when done or skipped
    private void EndSplash()
    {
        // Setting skipped keeps the Update that called this from going on to run the state
        // machine.
        skipped = true;
        alpha = 0;
        //Enables different canvas
        graphicalAwesome.gameObject.SetActive(true);
        // The main menu canvas is switched off while its group alpha is set to 1, so it appears
        // fully opaque whenever something else activates it.
        mainMenuCanvas.gameObject.SetActive(false);
        titleSafeCanvas.gameObject.SetActive(true);

        //Fade in
        mainMenuCanvas.GetComponent<CanvasGroup>().alpha = 1;
        logo.transform.localPosition = logoOriginalPosition;

        status = FadeStatus.FadeOut;
        logoLerp = 1;

        // Destroy takes effect after the current frame, so the calls below still run.
        Destroy(this);

        BackgroundCamera.instance.Redraw();

        GameController.instance.state = GameController.State.TitleSafe;
    }


    void Update()
    {

        //allow so you can skip inital screen
        if (GameController.instance.controller.x || Input.GetKeyUp(KeyCode.X))
        {
            this.EndSplash();
        }

        if (skipped)
        {
            return;
        }

        //Normal behaviour for each state
        switch (status)
        {
            case FadeStatus.FadeIn:
                // Example: with fadeSpeed 0.5, alpha climbs from 0 past 1 in about two seconds,
                // and then OnGUI switches to FadeWaiting.
                alpha += fadeSpeed * Time.deltaTime;
                break;
            case FadeStatus.FadeWaiting:
                //Wait for a delay or for input
                if ((!waitForInput && Time.time >= timeFadingInFinished + waitTime) || (waitForInput && Input.anyKey))
                {
                    status = FadeStatus.FadeOut;
                    BackgroundCamera.instance.Redraw();
                }
                break;
               
            case FadeStatus.FadeOut:
                alpha += -fadeSpeed * Time.deltaTime;
                // Once alpha reaches 0 the splash ends the same way as a skip.
                if (alpha <= 0)
                {
                    EndSplash();
                }

                break;
            case FadeStatus.FadeCanvas:
                    break;
        }
    }

    private void fadeCanvas()
    {
        mainMenuCanvas.GetComponent<CanvasGroup>().alpha = canvasAlpha;

        // Once the alpha >= 1, the canvas can be disabled 
        if (canvasAlpha >= 1)
        {
            EndSplash();
        }
    }

    private void moveLogo()
    {
    }

    void OnGUI()
    {
        GUI.depth = guiDepth;

        if (splashLogo != null)
        {
            // Only the alpha is changed. The clamp keeps the drawn value within 0 to 1 while the
            // stored alpha overshoots for one pass.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
            GUI.DrawTexture(splashLogoPos, splashLogo);

            // The end of the fade-in is detected here rather than in Update, so it happens on the
            // first GUI pass after alpha exceeds 1.
            if (alpha > 1)
            {
                status = FadeStatus.FadeWaiting;
                timeFadingInFinished = Time.time;
                alpha = 1;
                graphicalAwesome.gameObject.SetActive(true);
                mainMenuCanvas.gameObject.SetActive(true);
            }

            if (alpha <= 0.25f)
            {
                if (this.status == FadeStatus.FadeOut || this.status == FadeStatus.FadeCanvas)
                {
                    // During fade-out at alpha 0.25 or less, this grows at a fifth of real time
                    // and stops at lerpTime; with lerpTime 1 that takes five seconds.
                    currentLerpTime += Time.deltaTime * 0.2f;
                    if (currentLerpTime > lerpTime)
                    {
                        currentLerpTime = lerpTime;
                    }
                }
            }

            // Within this class, logoLerp is raised only by EndSplash.
            if (logoLerp > 0.5f)
            {
                status = FadeStatus.FadeCanvas;
            }
        }
    }

    void OnDrawGizmos()
    {
        // Draws a half-transparent red unit cube at this object's position in the editor's scene
        // view.
        Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.5F);
        Gizmos.DrawCube(this.transform.position, new Vector3(1, 1, 1));
    }

}
