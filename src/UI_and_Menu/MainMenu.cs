/*
 * Draws the main menu with immediate-mode GUILayout inside a box scaled from a development screen
 * size, and switches its content by a MenuState value that button clicks change. From the main
 * screen the player can start a new course, continue, pick a minigame for free play, open the
 * safety screen or quit. Starting a new course wipes saved data first and asks for confirmation
 * when a character already exists. Free play lists a fixed set of games from TamControl.Events,
 * highlights the chosen one and hands it to NoticeBoardMessageManager. While that list is open,
 * touch drags inside its upper area scroll it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : Scene
{
    private enum MenuState
    {
        main,
        confirmNew,
        options,
        confirmExit,
        minigames,
        safetyTips
    }

    private MenuState currentMenuState;

    private Rect buttonArea;

    /// <summary>
    /// Multiplier applied to the touch delta per second when calcSwipe scrolls the minigame list.
    /// </summary>
    private float swipeSpeed = 50;

    [SerializeField]
    private Texture logoSeltevex;

    [SerializeField]
    private Texture logoDivider;

    [SerializeField]
    private GUISkin menuSkin;

    private List<GameEvent> fullGameList;

    private GameEvent currentSelection;

    /// <summary>
    /// Scroll offset of the minigame list; both the scroll view and calcSwipe write it.
    /// </summary>
    private Vector2 slideVector;

    private Rect swipeArea;

    /// <summary>
    /// Maps screen positions back into the scaled GUI space so they can be tested against
    /// swipeArea.
    /// </summary>
    private Matrix4x4 inverseScalingMatrix;

    private void Start()
    {
        base.Start();
        float adjustW = Utility.DevScreenSize.x * 0.8f;
        float adjustH = Utility.DevScreenSize.y * 0.8f;

        // Centres a box at 80% of the development size: for a 1280x720 size it is 1024x576,
        // starting at (128, 72).
        buttonArea = new Rect((Utility.DevScreenSize.x - adjustW)/2, (Utility.DevScreenSize.y-adjustH)/2, adjustW, adjustH);
        currentMenuState = MenuState.main;

        fullGameList = new List<GameEvent>();
        // The order here is the display order in the free play list: four named games, then all
        // maintenance events, then all social events.
        fullGameList.Add(TamControl.Events.HappinessGame);
        fullGameList.Add(TamControl.Events.SleepingGame);
        fullGameList.Add(TamControl.Events.StudyGame);
        fullGameList.Add(TamControl.Events.CookingGame);
        fullGameList.AddRange(TamControl.Events.MaintenanceEvents);
        fullGameList.AddRange(TamControl.Events.SocailEvents);

        swipeArea = buttonArea;
        // The swipe zone is the top 60% of the button area; for example, a height of 576 becomes
        // 345.6.
        swipeArea.height = swipeArea.height * 0.6f;

        inverseScalingMatrix = Utility.GetGUIScalingMatrix().inverse;
    }

    private void Update()
    {
        base.Update();
    }

    private void DeleteSaveData()
    {
        // Removes every PlayerPrefs key, including CharacterCustomised, so Continue Studies is
        // drawn greyed out afterward.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        BaseCollection tempCollection = new BaseCollection();
        // Removes the two XML save files through a throwaway BaseCollection instance.
        tempCollection.DeleteFile("Achievements.xml");
        tempCollection.DeleteFile("CharacterCustomisation.xml");

        if (TamControl.Control != null)
        {
            // Removes the live TamControl object together with its in-memory state; this is
            // skipped when none exists.
            Destroy(TamControl.Control.gameObject); //DESTROY!!
        }
    }

    private void OnGUI()
    {
        // Scaling is applied before drawing and reset after it, so every rect in between is in
        // development-size coordinates.
        Utility.SetGUIScalingMatrix();

        GUI.skin = menuSkin;

        GUILayout.BeginArea(buttonArea);//GUI starts here
        GUILayout.BeginVertical();

            GUILayout.BeginHorizontal("LogoBG");

            // Invisible boxes and flexible spaces on both sides centre the logo, whose height is
            // one seventh of the button area.
            GUILayout.Box(string.Empty, "Invisible");
                GUILayout.FlexibleSpace();
                GUILayout.Label(logoSeltevex, GUILayout.Height(buttonArea.height / 7));
                GUILayout.FlexibleSpace();
            GUILayout.Box(string.Empty, "Invisible");

            GUILayout.EndHorizontal();

            GUILayout.Label(logoDivider, GUILayout.Width(buttonArea.width));
            // Spacer rows between items are capped at 1/30 of the area height.
            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

            GUILayout.BeginHorizontal();

            switch (currentMenuState)
            {
                case MenuState.main:
                       GUILayout.BeginVertical();

                            // Each column button is half the width minus half of the 1/50-width
                            // gap between the columns: for a 1024-wide area that is 512 - 10.24 =
                            // 501.76.
                            if (GUILayout.Button("Begin New Course", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.confirmNew; //confirm
                            }

                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                            // The key exists only once a character has been customised; without
                            // it, Continue is drawn in a grey style and its click result is
                            // discarded.
                            if(PlayerPrefs.HasKey("CharacterCustomised"))
                            {
                                if (GUILayout.Button("Continue Studies", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                                {
                                    StartFadeOut("TamRoom");
                                }
                            }
                            else
                            {
                                GUILayout.Button("Continue Studies", "GreyButton", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2));
                            }

                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                            if (GUILayout.Button("Free Play", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.minigames;
                            }

                        GUILayout.EndVertical();

                        GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));

                        GUILayout.BeginVertical();

                            if (GUILayout.Button("Safety Information", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.safetyTips;
                            }

                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                            if (GUILayout.Button("Options", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.options; //options
                            }

                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                            if (GUILayout.Button("Exit", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.confirmExit; //confirm
                            }

                        GUILayout.EndVertical();
                        break;

                case MenuState.confirmNew:
                        // With no saved character there is no progress to lose, so the
                        // confirmation is skipped and the reset runs on the same GUI pass that
                        // entered this state.
                        if (!PlayerPrefs.HasKey("CharacterCustomised"))
                        {
                            DeleteSaveData();
        
                            // Returning to main here keeps the next GUI pass from entering this
                            // branch again and repeating the reset and fade.
                            currentMenuState = MenuState.main;
                            StartFadeOut("IntroTutorial");
                        }
                        else
                        {
                            GUILayout.BeginVertical();
        
                            GUILayout.Label("Are you sure you want to enroll?\nCurrent progress will be lost!", "ConfirmationWindow", GUILayout.MinHeight(buttonArea.height / 2.2f));
        
                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));
        
                            GUILayout.BeginHorizontal();
        
                            if (GUILayout.Button("YES", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                DeleteSaveData();
        
                                currentMenuState = MenuState.main;
                                StartFadeOut("IntroTutorial");
                            }
        
                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));
        
                            if (GUILayout.Button("NO", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                            {
                                currentMenuState = MenuState.main;
                            }
        
                            GUILayout.EndHorizontal();
        
                            GUILayout.EndVertical();
                        }
                        break;
                case MenuState.confirmExit:
                    GUILayout.BeginVertical();

                    GUILayout.Label("Are you sure you want to quit?", "ConfirmationWindow", GUILayout.MinHeight(buttonArea.height / 2.2f));

                    GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                    GUILayout.BeginHorizontal();

                    if (GUILayout.Button("YES", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                    {
                        currentMenuState = MenuState.main;
                        // Application.Quit is ignored in the editor, where the menu just returns
                        // to the main screen.
                        Application.Quit();
                    }

                    GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));

                    if (GUILayout.Button("NO", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                    {
                        currentMenuState = MenuState.main;
                    }

                    GUILayout.EndHorizontal();

                    GUILayout.EndVertical();
                    break;
                case MenuState.options:
                    // This state draws no controls below the divider.
                    break;

                case MenuState.minigames:
                      GUILayout.BeginVertical();

                            slideVector = GUILayout.BeginScrollView(slideVector); //begin scroll view

                                foreach (GameEvent g in fullGameList)
                                {
                                    // Only the selected game is drawn white and every other one is
                                    // tinted grey; GUI.color persists between calls, so it is
                                    // restored to white after the loop.
                                    if (currentSelection != null && currentSelection == g)
                                    {
                                        GUI.color = Color.white;
                                    }
                                    else
                                    {
                                        GUI.color = Color.grey;
                                    }

                                    if (GUILayout.Button(g.NoticeBoardinfo.TitleCard, GUILayout.Height(buttonArea.height * 0.25f)))
                                    {
                                        // Clicking a title card only selects it; starting the game
                                        // takes the Play button.
                                        currentSelection = g;
                                    }

                                    GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));
                                }

                                GUI.color = Color.white;

                            GUILayout.EndScrollView();

                            GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));

                            GUILayout.BeginHorizontal();

                                if (currentSelection != null)
                                {
                                    GUI.color = Color.white;
                                }
                                else
                                {
                                    GUI.color = Color.grey;
                                }

                                if (GUILayout.Button("Play", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2), GUILayout.Height(buttonArea.height * 0.25f)))
                                {
                                    // The grey tint does not disable the button, so this null
                                    // check is what stops Play when nothing is selected.
                                    if (currentSelection != null)
                                    {
                                        NoticeBoardMessageManager.Instance.PlayFreePlay(currentSelection);
                                    }
                                }

                                GUI.color = Color.white;

                                GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));

                                if (GUILayout.Button("Cancel", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2), GUILayout.Height(buttonArea.height * 0.25f)))
                                {
                                    currentMenuState = MenuState.main;
                                }

                            GUILayout.EndHorizontal();

                        GUILayout.EndVertical();

                        // Touch scrolling is checked only while the minigame list is showing.
                        calcSwipe();
                    break;

                case MenuState.safetyTips:

                    GUILayout.BeginVertical();

                    GUILayout.Label("Links to safety material", "ConfirmationWindow", GUILayout.MinHeight(buttonArea.height / 2.2f));

                    GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));

                    GUILayout.BeginHorizontal();

                    if (GUILayout.Button("Read", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                    {
                    }

                    GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));

                    if (GUILayout.Button("Cancel", GUILayout.MaxWidth(buttonArea.width / 2 - buttonArea.width / 50 / 2)))
                    {
                        currentMenuState = MenuState.main;
                    }

                    GUILayout.EndHorizontal();

                    GUILayout.EndVertical();
                    break;

                default:
                    // Any value not listed above falls back to the main screen.
                    currentMenuState = MenuState.main;
                    break;
            }

            if(currentMenuState != MenuState.minigames)
            {
                // Leaving the minigame list drops the selection, so when the list reopens nothing
                // is highlighted and Play is grey.
                currentSelection = null;
            }

            GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        GUILayout.EndArea();

        Utility.ResetGUIScalingMatrix();

        // Drawn last, so it appears on top of the menu.
        OnBlackOutGUI();
    }

    private void calcSwipe()
    {
        if(Input.GetMouseButton(0))
        {
            Vector3 mPos = Input.mousePosition;
            // Input.mousePosition has its origin at the bottom-left, while GUI rects use the
            // top-left, so y is flipped.
            mPos.y = Screen.height - mPos.y;
            // MultiplyVector ignores the matrix's translation and applies only its scale and
            // rotation to the point.
            mPos = inverseScalingMatrix.MultiplyVector(mPos);
          if(swipeArea.Contains(mPos))
          {
              if (Input.touches.Length > 0)
              {
                  // Uses the first touch's movement since the last frame: a 10-pixel upward drag
                  // with deltaTime 0.016 and swipeSpeed 50 lowers the scroll offset by 8.
                  slideVector.y -= Input.touches[0].deltaPosition.y * Time.deltaTime * swipeSpeed;
              }
          }
        }
    }
}
