/*
 * Runs the title intro. Start aims the MenuCamera at the splash focus, plays a random announcement
 * and switches to menu music. Update then moves through two phases, keyed on which focus the
 * camera holds. After 3 seconds, any input moves the camera to the credits focus. Once the credits
 * have shown for more than a second, any input loads main_menu. In both phases a tap icon appears
 * after a delay, and OnGUI draws it in the bottom-right corner.
 */
using UnityEngine;

public class Intro : GameLogicObject
{
    protected float runningTime = 0f;
    protected float timeSinceLastKeypress = 0f;
    
    public Camera camera;
    protected MenuCamera menuCamera;
    protected GameObject creditsFocus;
    protected bool showTapIcon = false;
    protected Texture tapIcon;

    protected AudioSource announc;
    
    protected void Start()
    {
        tapIcon = Resources.Load("Textures/GUI/tap_icon") as Texture;
        
        // make camera fly around
        menuCamera = camera.GetComponent<MenuCamera>();
        menuCamera.FocusGameObject = GameObject.Find("Focus_Splash");
        menuCamera.DistZ = 12;
        menuCamera.SmoothLookAtTime = menuCamera.SmoothPosTime = 1.0f;
        menuCamera.PreviousPosition = camera.transform.position;
        
        // find focus when playing credits
        creditsFocus = GameObject.Find("Focus_Copyright");

        /* SOUNDS */
        
        announc = gameObject.AddComponent<AudioSource>();
        announc.clip = RandomIntroClip();
        announc.volume = 0.6f;
        announc.Play();
        
        // music
        GlobalGameScript.SwitchMusic(MusicType.mainMenu);
    }

    protected void Update()
    {
        runningTime += Time.deltaTime;
        timeSinceLastKeypress += Time.deltaTime;
        
        // Held input counts as well as new presses, so a key held down, a mouse hold or any touch
        // all advance the intro.
        bool anyKey = Input.anyKey || Input.GetMouseButton(0) || Input.touchCount > 0;
        
        // when logos have been shown
        if(menuCamera.FocusGameObject != creditsFocus && runningTime > 3.0f)
        {
            // show the "tap" icon
            if(runningTime > 8.0f)
            {
                // The first phase begins at 3 s, so the icon appears 5 s into it.
                showTapIcon = true;
            }
            
            // play the credits
            if(anyKey)
            {
                showTapIcon = false;
                // Resetting this timer starts the credits phase. The one-second guard below keeps
                // the same held input from loading the menu straight away.
                timeSinceLastKeypress = 0.0f;              
                menuCamera.FocusGameObject = creditsFocus;
            }
        }
        
        // when the credits are showing
        if(menuCamera.FocusGameObject == creditsFocus && timeSinceLastKeypress > 1.0f)
        {
            // show the "tap" icon
            if(timeSinceLastKeypress > 5.0f)
            {
                showTapIcon = true;
            }
        
            // start the game
            if(anyKey)
            {
                GlobalGameScript.LoadLevel("main_menu");
            }
        }
    }
    
    protected void OnGUI()
    {
        if(showTapIcon)
        {
            // At a screen height of 1080, the icon is 216 px square with a 54 px margin, which
            // places it at (width − 270, 810).
            int size = Mathf.RoundToInt(Screen.height * 0.2f);
            int offset = Mathf.RoundToInt(Screen.height * 0.05f);
            GUI.DrawTexture(new Rect(Screen.width - size - offset, Screen.height - size - offset, size, size), tapIcon);
        }
    }
    
    protected AudioClip RandomIntroClip()
    {   
        // results in a value between 1 and 4
        string clipNumber = Random.Range(1,5).ToString();
        
        // The alternate clip can only play once XP is above zero, and then only with about a 2%
        // chance per intro.
        if(GlobalGameScript.GameData.XP > 0 && Random.value >= 0.98f)
        {
            clipNumber = "blargh";
        }
        
        return Resources.Load("Sounds/horst/title_" + clipNumber) as AudioClip;
    }
}
