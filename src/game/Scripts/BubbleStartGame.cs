/*
 * A sprite button that starts the GameEvent given through SetGame when touched, either by fading
 * into a game by event name or by fading into the event's scene. Touches before SetGame do
 * nothing.
 */
using UnityEngine;


[RequireComponent(typeof(Collider2D))]
public class BubbleStartGame : SpriteButton
{
    [SerializeField]
    private bool fadesIntoGame;
    private GameEvent game;


    protected override void OnButtonTouched()
    {
        if(game != null)
        {
            if(fadesIntoGame)
            {
                TamPlayerRoom.Instance.FadeIntoGame(game.EventName);
                if(game.EventName == "NoticeBoard")
                {
                    // The notice board opens with its camera at the safety view.
                    NoticeBoardMessageManager.Instance.CameraView = NoticeBoardCamera.TravelState.safety;
                }
            }
            else
            {
                TamPlayerRoom.Instance.FadeIntoScene(game);
            }
        }
    }


    public void SetGame(GameEvent game)
    {
        this.game = game;
    }
}
