/*
 * Draws an end-of-level menu: a message with the level time and points in the top half of the
 * screen, then one row of equal-width buttons below it. Main Menu is always shown. Leaderboards,
 * Try Again and Next World appear when the social user is authenticated, when the flag is set, or
 * when the level has a next scene. The buttons are counted first so the row width can be shared
 * among them. The drawing code then moves x right by one button width plus padding for each shown
 * button, in a fixed order.
 */
using System;
using UnityEngine;


public class FinishScreenMenu : IngameMenu
{
    protected string finishMessage;
    protected bool showTryAgainButton = false;

    public string FinishMessage
    {
        get { return finishMessage; }
        set { finishMessage = value; }
    }

    protected void Start()
    {
        base.Start();
        // Start replaces any message set through FinishMessage before it runs.
        finishMessage = "Yeah! You've beaten <color=#aacf57>" + GlobalGameScript.CurrentLevelScript.worldName + "</color>!";
    }

    protected bool ShowLeaderboardButton
    {
        get
        {
            return GlobalGameScript.GameData.IsSocialUser && Social.localUser.authenticated;
        }
    }

    public bool ShowTryAgainButton
    {
        get { return showTryAgainButton; }
        set { showTryAgainButton = value; }
    }

    protected override void DrawMenu()
    {
        DrawBG();

        bool showNextWorldButton =
            GlobalGameScript.CurrentLevelScript.nextScene != String.Empty;

        //for x and width
        int xPadding, actualContainerWidthForButtons, buttonWidth;
        //for y and height
        int yPadding;

        //setup padding
        yPadding = xPadding = Mathf.RoundToInt(Screen.height * 0.05f);

        //setup label and padding
        int x = xPadding;
        int y = yPadding;

        // The padding is 5% of the screen height and is used on both axes. On a 1920x1080 screen:
        // padding 54, label width 1812, label height 540.
        int width = Screen.width - xPadding * 2;
        int height = Mathf.RoundToInt(Screen.height * 0.5f);


        //Draw label
        Rect textRect = new Rect(x, y, width, height);
        string labelText = finishMessage + "\n\n";

        //time label
        labelText += "It took you: <color=#aacf57>" +
            FloatToMinSecMS(GlobalGameScript.CurrentLevelScript.LevelTime) + "</color>\n";

        //score label
        labelText += "You scored: <color=#aacf57>" + GlobalGameScript.CurrentLevelScript.Points + " points</color>\n";

        DrawTextWithShadow(textRect, labelText);

        //count the buttons
        int buttonCount = 1;
        if (showTryAgainButton)
        {
            buttonCount++;
        }
        if (ShowLeaderboardButton)
        {
            buttonCount++;
        }
        if (showNextWorldButton)
        {
            buttonCount++;
        }

        //setup for buttons
        y = y + height;
        // The buttons start just below the label and take 70% of the remaining height minus
        // padding: y = 594 and height = (1080 - 540 - 54) * 0.7 = 340.
        height = Mathf.RoundToInt((Screen.height - height - yPadding) * .7f); 

        // With three buttons, 1920 - 54 * 4 = 1704, giving a button width of 568. The division is
        // done on integers, so any remainder is lost before rounding.
        actualContainerWidthForButtons = Screen.width - xPadding * (buttonCount + 1);
        buttonWidth = Mathf.RoundToInt(actualContainerWidthForButtons / buttonCount);
        // Here x is 1920 - 1704 - 162 = 54, which equals the padding. A remainder lost in the
        // division shifts the row to the right: a width of 1705 gives x = 55.
        x = Screen.width - buttonWidth * buttonCount - xPadding * buttonCount;

        //draw
        if (DrawLetterButton(new Rect(x, y, buttonWidth, height), "Main Menu"))
        {            
            GlobalGameScript.GoToMainMenu();
        }

        if (ShowLeaderboardButton)
        {
            // The buttons are laid out left to right as Main Menu, Leaderboards, Try Again, Next
            // World. The button count must match this sequence, or the row will overflow or leave
            // a gap.
            x = x + xPadding + buttonWidth;

            if (DrawLetterButton(new Rect(x, y, buttonWidth, height), "Leaderboards"))
            {
                GlobalGameScript.ShowLeaderboardUI(
                    GlobalGameScript.CurrentLevelScript.leaderboardID);
            }
        }

        if (showTryAgainButton)
        {
            x = x + xPadding + buttonWidth;
            if (DrawLetterButton(new Rect(x, y, buttonWidth, height), "Try Again"))
            {
                // Reloads the scene that is currently loaded, using its name.
                GlobalGameScript.LoadLevel(Application.loadedLevelName);
            }
        }

        if (showNextWorldButton)
        {
            x = x + xPadding + buttonWidth;
            if (DrawLetterButton(new Rect(x, y, buttonWidth, height), "Next World"))
            {
                GlobalGameScript.LoadLevel(GlobalGameScript.CurrentLevelScript.nextScene);
            }
        }
    }
}
