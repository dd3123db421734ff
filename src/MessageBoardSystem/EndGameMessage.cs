/// <summary>
/// The result of a finished mini-game: the grad caps earned and the message shown on the results screen.
/// </summary>
public class EndGameMessage
{
	public int MortarBoards { get; private set; }
	public string Message { get; private set; }

	public EndGameMessage(int mortarBoards, string message)
	{
		MortarBoards = mortarBoards;
		Message = message;
	}
}
