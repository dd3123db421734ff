/*
 * Opens the settings GUI on touch, first hiding any tutorial found in the scene; a touch while
 * settings are already showing does nothing.
 */
using UnityEngine;

#region Usings

#endregion Usings

public class SettingsButton : SpriteButton
{
    #region Methods

    protected override void OnButtonTouched()
    {
        if(!Settings.Instance.ShowSettingsGUI)
        {
            TamRoomTutorial tutorial = FindObjectOfType<TamRoomTutorial>();
            if(tutorial != null)
            {
                tutorial.HideTutorial(true);
            }
            Settings.Instance.ShowSettingsGUI = true;
        }
    }

    #endregion Methods
}
