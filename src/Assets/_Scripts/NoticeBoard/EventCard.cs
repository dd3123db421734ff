using UnityEngine;

/// <summary>
/// A card in the notice board's events section showing one of today's events.
/// Touching it while the camera views the events starts its game from the board.
/// </summary>
public class EventCard : SpriteButton {

	[SerializeField] private TextMesh eventNameText;

	private GameEvent gameEvent;

	public void Setup(GameEvent game)
	{
		gameEvent = game;
		eventNameText.text = game.EventName;
	}

	protected override void OnButtonTouched ()
	{
		base.OnButtonTouched();

		if(NoticeBoardControl.NBCamera.CameraTravelState == NoticeBoardCamera.TravelState.events)
		{
			NoticeBoardControl.Control.GameFromEventsSection = true;
			NoticeBoardMessageManager.Instance.StartMiniGameFromEventCard(gameEvent);
		}
	}
}
