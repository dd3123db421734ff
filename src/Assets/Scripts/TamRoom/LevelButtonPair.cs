/// <summary>
/// A calendar level of the student room and its button. Kept only as hidden serialized data of TamPlayerRoom;
/// nothing reads it.
/// </summary>
[System.Serializable]
public class LevelButtonPair
{
}
