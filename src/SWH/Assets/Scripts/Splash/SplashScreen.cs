/*
 * Shows the logos one after another. Each logo is drawn under the GUI scaling matrix, and a
 * full-screen black texture drawn over it with alpha fadeColor.a provides the fades. Starting from
 * black, the overlay fades out over 0.75 seconds, holds clear for 3 seconds, then fades back to
 * black. At full black the next logo and background colour are switched in behind it. A mouse
 * release skips straight to the next logo from full black, and going past the last logo loads the
 * TitleScreen scene.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{

    [SerializeField]
    private Texture2D[] logos;
    [SerializeField]
    private Color[] backgroundColors;
    [SerializeField]
    private Texture2D blackScreenTexture;
    [SerializeField]
    private BackgroundMusic backgroundMusic;

    private Rect logoRectangle;
    private int logoPointer = 0;
    private float fadeLimit = 0.75f;
    private float splashScreenTimer = 0f;
    private float splashScreenLimit = 3;
    private FadeStates blackScreenFadeState = FadeStates.FadingOut;
    private Color fadeColor = new Color(1, 1, 1, 1);

    private void Start()
    {
        // The logo rectangle is inset by half of ScreenDifference on each side, so it is centred
        // in dev-screen space.
        logoRectangle = new Rect(Utility.ScreenDifference.x / 2, Utility.ScreenDifference.y / 2,
                                 Utility.DevScreenSize.x - Utility.ScreenDifference.x,
                                 Utility.DevScreenSize.y - Utility.ScreenDifference.y);
        // backgroundColors is indexed with the same pointer as logos, so it needs at least as many
        // entries.
        Camera.main.backgroundColor = backgroundColors[logoPointer];

        backgroundMusic.FadeMusicIn();
    }

    void Update()
    {
        // A click resets the hold timer, snaps the overlay to black and moves on, so the new logo
        // fades in from black.
        if (Input.GetMouseButtonUp(0))
        {
            splashScreenTimer = 0;
            fadeColor.a = 1;
            blackScreenFadeState = FadeStates.FadingOut;
            showNextLogo();
        }

        if (blackScreenFadeState != FadeStates.NotFading)
        {
            // Alpha changes by deltaTime/0.75, so each fade takes 0.75 seconds.
            fadeColor.a += (blackScreenFadeState == FadeStates.FadingIn ? 1 : -1) * Time.deltaTime / fadeLimit;
            if (fadeColor.a <= 0)
            {
                fadeColor.a = 0;
                blackScreenFadeState = FadeStates.NotFading;
            }
            else if (fadeColor.a >= 1)
            {
                // Reaching full black while fading in means the logo is hidden, so it is swapped
                // under cover and the fade out begins.
                fadeColor.a = 1;
                blackScreenFadeState = FadeStates.FadingOut;
                showNextLogo();
            }
        }
        else if (blackScreenFadeState == FadeStates.NotFading)
        {
            splashScreenTimer += Time.deltaTime;
            if (splashScreenTimer >= splashScreenLimit)
            {
                splashScreenTimer = 0;
                blackScreenFadeState = FadeStates.FadingIn;
            }
        }
    }

    private void showNextLogo()
    {
        logoPointer++;
        // Past the last logo, the pointer is held at the last index so that the background colour
        // and OnGUI lookups stay in range while TitleScreen loads.
        if (logoPointer >= logos.Length)
        {
            logoPointer = logos.Length - 1;
            Application.LoadLevel("TitleScreen");
        }
        Camera.main.backgroundColor = backgroundColors[logoPointer];
    }

    void OnGUI()
    {
        Utility.SetGUIScalingMatrix();
        GUI.DrawTexture(logoRectangle, logos[logoPointer]);

        // The matrix is reset before the overlay so that Screen.width and Screen.height cover the
        // real screen. The colour is then set back to white so later GUI drawing is not tinted.
        Utility.ResetGUIScalingMatrix();
        GUI.color = fadeColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackScreenTexture, ScaleMode.StretchToFill);
        GUI.color = Color.white;
    }
}
