/*
 * A tutorial overlay that appears while an object named "Player" is inside this object's trigger
 * and hides when it leaves. Start works out the screen rectangles once, from the screen size and
 * the percentage fields. Update removes the object once the game's stage passes hideAfterStage,
 * and it advances the blink timer that DrawGUI reads to switch the image on and off. DrawGUI draws
 * the optional image and a text banner whose background is shaken to a new random offset every
 * timeBetweenPosChange seconds.
 */
using System;
using UnityEngine;

public class DisplayTutorial : UltraGUI
{
    public Texture tutorialImage;
    public int imageXpercent;
    public int imageYpercent;
    public int imageWidthPercent;
    public int imageHeightPercent;
    public bool blinkingImage;
    public string tutorialText = "Hui-Ui-Ui!!!";
    /// <summary>
    /// The object is destroyed once the stage is strictly greater than this value, so with 1 it
    /// stays through stage 1 and is removed at stage 2.
    /// </summary>
    public int hideAfterStage = 1;

    public float blinkLength = 0.7f;

    //Changeble states
    protected Rect imageRect = new Rect(0, 0, Screen.width, Screen.height);
    protected Rect textRect;
    protected Texture textRectBG;
    protected bool show;
    protected float blinktime;

    protected float timeBetweenPosChange = 0.2f;
    protected float randXPos;
    protected float randYPos;
    protected float timeSinceLastRandPos;

    protected void Start()
    {
        base.Start();
        textRectBG = Resources.Load("Textures/GUI/text_bg") as Texture;

        float x = 0;
        float y = Screen.height * 0.05f;
        // The height works out to 20% of the screen, so the banner spans 5% to 25% of the screen
        // height. On a 1000px screen that is y=50 and height=200.
        float height = Screen.height - y - Screen.height * 0.75f;
        float width = Screen.width;
        textRect = new Rect(x, y, width, height);

        // These are integer products followed by integer division, so results are truncated: 1366
        // * 33 / 100 gives 450, not 450.78.
        x = Screen.width * imageXpercent / 100;
        y = Screen.height * imageYpercent / 100;
        height = Screen.height * imageHeightPercent / 100;
        width = Screen.width * imageWidthPercent / 100;
        imageRect = new Rect(x,y,width,height);

    }

    protected void Update()
    {
        base.Update();

        // InitComplete is checked first, so GameData.Stage is only read after initialisation.
        if (globalGameScript.InitComplete && hideAfterStage < GameLogicObject.globalGameScript.GameData.Stage)
        {
            Destroy(gameObject);
        }
        else
        {
            // The timer only advances while the tutorial is shown. If blinkingImage is false,
            // blinktime stays 0 and the image is drawn steadily.
            if (tutorialImage != null && show && blinkingImage)
            {
                blinktime += Time.deltaTime;
                // One blink cycle lasts 2 * blinkLength. With 0.7 the image is visible for 0.7s,
                // hidden for the next 0.7s, and the timer resets after 1.4s.
                if (blinktime > blinkLength * 2)
                {
                    blinktime = 0;
                }
            }
        }

        timeSinceLastRandPos += Time.deltaTime;
    }

    protected override void DrawGUI()
    {
        if (show)
        {
            if (tutorialImage != null && blinktime < blinkLength)
            {
                GUI.DrawTexture(imageRect, tutorialImage, ScaleMode.StretchToFill);
            }
            if (tutorialText != string.Empty)
            {
                // This is the texture-coordinate width that keeps the background's aspect ratio
                // when it is stretched to the banner height. For a 1000x200 rect and a 256x64
                // texture: (1000*64/200)/256 = 1.25 texture widths.
                float width = (textRect.width * textRectBG.height / textRect.height) / textRectBG.width;

                if (timeSinceLastRandPos > timeBetweenPosChange)
                {
                    timeSinceLastRandPos = 0;
                    // Both offsets fall in [-0.5, 0.5). The x offset shifts the texture sampling
                    // by up to half a texture width.
                    randXPos = -0.5f + UnityEngine.Random.value;
                    randYPos = -0.5f + UnityEngine.Random.value;
                }

                // Vertical jitter is at most ±1% of the screen height, rounded to whole pixels; on
                // a 1000px screen that is up to ±5px.
                Rect actualTextRect = new Rect(textRect.x, textRect.y + Mathf.RoundToInt(randYPos * Screen.height * 0.02f) , textRect.width, textRect.height);
                GUI.DrawTextureWithTexCoords(actualTextRect, textRectBG, new Rect(randXPos, 0, width, 1));
                // The text uses the unshaken textRect, so only the background moves.
                DrawTextWithShadow(textRect, tutorialText);
            }
        }
    }

    //Checking when player collides with the gameObject
    private void OnTriggerEnter(Collider collider)
    {
        // The player is matched by object name, not by tag or reference.
        if (collider.name == "Player")
        {
            show = true;
        }
    }
    //Checking when player leaves the gameObject
    private void OnTriggerExit(Collider collider)
    {
        if (collider.name == "Player")
        {
            show = false;
        }

    }
}
