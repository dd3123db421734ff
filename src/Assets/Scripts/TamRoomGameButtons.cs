/*
 * A sprite button that, depending on the game flag, either starts a mini-game from its game event
 * or fades the notice board out to load a named scene.
 */
using UnityEngine;

public class TamRoomGameButtons : SpriteButton
{

    [SerializeField]
    private string sceneToLoad;

    private GameEvent gameEvent;

    [SerializeField]
    private bool game = true;


    protected override void OnButtonTouched()
    {
        base.OnButtonTouched();
        if (game)
        {
            NoticeBoardControl.Control.GameFromEventsSection = true;
            NoticeBoardMessageManager.Instance.StartMiniGameFromEventCard(gameEvent);
        }
        else
        {
            NoticeBoardControl.Control.sceneToLoad = sceneToLoad;
            NoticeBoardControl.Control.StartFadeOut();
        }
    }

    // Use this for initialization
    void Start()
    {
        if (game)
        {
            // The event is looked up by scene name once at start, so sceneToLoad must name the
            // game's scene when game is set.
            gameEvent = TamControl.Events.GetGameFromSceneName(sceneToLoad);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
