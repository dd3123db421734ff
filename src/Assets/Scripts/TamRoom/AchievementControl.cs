using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the highscores and grad caps of every game and challenge (Achievements.xml).
/// Lives on the TamControl object and is reached through TamControl.Achievements.
/// </summary>
public class AchievementControl : MonoBehaviour
{
    private const int MAX_RATING = 5;

    private AchievementCollection achievements;

    private bool unlockedItem;

    public AchievementCollection Achievements
    {
        get
        {
            if(achievements == null)
            {
                LoadAchievements();
            }

            return achievements;
        }
    }

    /// <summary>
    /// True when the last game played on its own earned its first grad cap, which unlocks its customisation item.
    /// </summary>
    public bool UnlockedItem
    {
        get
        {
            // a challenge does not update the achievements, so the flag of an earlier game does not count for it
            if(NoticeBoardMessageManager.Instance.PlayingChallenge)
            {
                return false;
            }

            return unlockedItem;
        }
    }

    /// <summary>
    /// True when the last game played on its own beat its highscore.
    /// </summary>
    public bool NewHighScore
    {
        get;
        private set;
    }

    /// <summary>
    /// The highscore of the last game played on its own.
    /// </summary>
    public int HighScore
    {
        get;
        private set;
    }

    /// <summary>
    /// The entry of a game (by scene name) or a challenge (by name), created when missing.
    /// </summary>
    public AchievementEntry GetEntry(string name)
    {
        return GetEntry(name, false);
    }

    /// <summary>
    /// The entry of a game or a challenge, created when missing.
    /// </summary>
    /// <param name="inChallenge">True for a game's result inside its challenge (kept from the challenge's best run),
    /// false for the game's own result or for a challenge.</param>
    public AchievementEntry GetEntry(string name, bool inChallenge)
    {
        AchievementEntry entry = findEntry(name, inChallenge);

        if(entry == null)
        {
            entry = new AchievementEntry(name, inChallenge);
            Achievements.Entries.Add(entry);
        }

        return entry;
    }

    /// <summary>
    /// Whether every challenge (true) or every game (false) has the full five grad caps.
    /// The games are those of TamControl.Events; the challenges are the entries that are neither a game nor a game inside a challenge.
    /// </summary>
    public bool CheckFiveStarRatings(bool challenges)
    {
        List<string> gameNames = getGameNames();
        int count = 0;

        if(challenges)
        {
            foreach(AchievementEntry entry in Achievements.Entries)
            {
                if(entry.InChallenge || entry.Name == string.Empty || gameNames.Contains(entry.Name))
                {
                    continue;
                }

                if(entry.HighestRating < MAX_RATING)
                {
                    return false;
                }

                count++;
            }
        }
        else
        {
            foreach(string gameName in gameNames)
            {
                AchievementEntry entry = findEntry(gameName, false);

                if(entry == null || entry.HighestRating < MAX_RATING)
                {
                    return false;
                }

                count++;
            }
        }

        return count > 0;
    }

    /// <summary>
    /// Records the result of the game just played on its own: highscore and grad caps, then saves.
    /// </summary>
    public void UpdateAchievements()
    {
        GameEvent game = NoticeBoardMessageManager.Instance.Game;
        EndGameMessage message = NoticeBoardMessageManager.Instance.EndGameMessage;

        AchievementEntry entry = GetEntry(game.SceneToLoad);

        int score = (int)(MiniGame.miniGame.Score + 0.5f);
        int gradCaps = message != null ? message.MortarBoards : 0;

        unlockedItem = entry.HighestRating == 0 && gradCaps > 0;

        NewHighScore = score > entry.Highscore;
        if(NewHighScore)
        {
            entry.Highscore = score;
        }

        if(gradCaps > entry.HighestRating)
        {
            entry.HighestRating = (byte)gradCaps;
        }

        HighScore = entry.Highscore;

        SaveAchievements();
    }

    public void SaveAchievements()
    {
        Achievements.Save();
    }

    public void LoadAchievements()
    {
        achievements = new AchievementCollection();
        achievements.Load();
    }

    private AchievementEntry findEntry(string name, bool inChallenge)
    {
        foreach(AchievementEntry entry in Achievements.Entries)
        {
            if(entry.Name == name && entry.InChallenge == inChallenge)
            {
                return entry;
            }
        }

        return null;
    }

    private List<string> getGameNames()
    {
        Events events = TamControl.Events;
        List<GameEvent> games = new List<GameEvent> { events.HappinessGame, events.SleepingGame, events.StudyGame, events.CookingGame };
        games.AddRange(events.MaintenanceEvents);
        games.AddRange(events.SocailEvents);

        List<string> gameNames = new List<string>();
        foreach(GameEvent game in games)
        {
            if(!gameNames.Contains(game.SceneToLoad))
            {
                gameNames.Add(game.SceneToLoad);
            }
        }

        return gameNames;
    }
}
