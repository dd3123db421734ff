/// <summary>
/// The best result for one game or challenge, saved in Achievements.xml.
/// Name is the game's scene name or the challenge's name; InChallenge marks the entry that keeps
/// a game's result from the best run of its challenge, apart from the game's own entry.
/// </summary>
public class AchievementEntry
{
	public string Name;
	public bool InChallenge;
	public int Highscore;
	public byte HighestRating;

	public AchievementEntry()
	{
		Name = string.Empty;
	}

	public AchievementEntry(string name, bool inChallenge)
	{
		this.Name = name;
		this.InChallenge = inChallenge;
	}
}
