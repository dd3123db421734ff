/*
 * Scene-change button whose glow sprite pulses its alpha up and down each frame while in the
 * flashing state, which Start sets. A touch is ignored while the settings GUI is showing;
 * otherwise it fades out any background music found in the scene and then runs the base
 * scene-change behaviour.
 */
using UnityEngine;

#region Usings

#endregion Usings

public class RoomButton : ChangeSceneButton
{
    private enum ButtonState
    {
        flashing,
        normal
    }

    #region Fields

    [SerializeField]
    private SpriteRenderer glowSpriteRenderer;

    // Flashing button fields
    private float flashTime = 1f;
    private float flashDuration = 2.5f;
    private Color color;
    private Timer flashDurationTimer;
    private ButtonState state;
    private bool up;

    #endregion Fields

    #region Methods

    #region Engine

    // Use this for initialization
    private void Start() 
    {
        state = ButtonState.flashing;
        flashDurationTimer = new Timer(flashDuration);

        // Turns a period in seconds into a rate per second: with flashTime 1, alpha moves by
        // deltaTime each frame, so one full fade up or down takes one second.
        flashTime = 1f / flashTime;
        // Working copy of the glow colour; Update edits its alpha and writes the whole colour back
        // to the renderer.
        color = glowSpriteRenderer.color;
    }

    // Update is called once per frame
    private void Update() 
    {
        switch(state)
        {
            case ButtonState.flashing:
            // Alpha is not clamped, so it can pass 0 or 1 by one frame's step before the direction
            // flips on the next frame.
            if(up == true)
            {
                if(color.a < 1)
                {
                    color.a += Time.deltaTime * flashTime;
                }
                else
                {
                    up = !up;
                }
            }
            else
            {
                if(color.a > 0)
                {
                    color.a -= Time.deltaTime * flashTime;
                }
                else
                {
                    up = !up;
                }
            }
            glowSpriteRenderer.color = color;
            break;

            case ButtonState.normal:
            break;
        }
    }

    #endregion Engine

    #region Touch Event

    /// <summary>
    /// Virtual method for doing something when the button is
    /// touched.
    /// </summary>
    protected override void OnButtonTouched()
    {
        // Touches do nothing while the settings GUI is showing, so music and scene stay as they
        // are.
        if(!Settings.Instance.ShowSettingsGUI)
        {
            // Fade out background music.
            BackgroundMusic backgroundMusic = FindObjectOfType<BackgroundMusic>();
            if(backgroundMusic != null)
            {
                backgroundMusic.FadeMusicOut();
            }

            base.OnButtonTouched();
        }
    }

    #endregion Touch Event

    #endregion Methods
}
