/*
 * A bobbing figure that walks right at 1.5 units per second until its trigger touches an object
 * whose name contains "Shortcut". Over the next three seconds it moves toward targetPosition,
 * scales toward targetScale and fades in its black silhouette renderers. It adds Dead once its x
 * scale reaches targetScale. Everything stops once the player state contains Dead.
 */
using UnityEngine;

public class SWHShortcutMugger : SWHBobbingPerson {

    [SerializeField]
    private SpriteRenderer[] silhouetteRenderer;
    [SerializeField]
    private Vector3 targetPosition;
    [SerializeField]
    private float targetScale;

    private bool collidedWithShortcut = false;
    private Vector3 startPosition;
    private float targetLimit = 3f;
    private Color silhouetteColor = Color.black;

    protected override void Start()
    {
        base.Start();
        silhouetteColor.a = 0;
    }

    protected override void Update()
    {
        if (!SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.Dead))
        {
            base.Update();
            if (collidedWithShortcut)
            {
                // Each frame adds deltaTime/3 of the total change. After three seconds the mugger
                // has moved by targetPosition minus its contact point, and its scale has changed
                // by targetScale - 1, for example from 1 down to 0.5. The silhouette alpha reaches
                // 1 at the same time.
                Vector3 addVector = (targetPosition - startPosition) * Time.deltaTime / targetLimit;
                Vector3 scaleVector = new Vector3(1, 1, 1) * (targetScale - 1 )* Time.deltaTime / targetLimit;
                float silhouetteAdd = 1 * Time.deltaTime / targetLimit;
                transformComponent.position += addVector;
                transformComponent.localScale += scaleVector;
                silhouetteColor.a += silhouetteAdd;
                for (int i = 0; i < silhouetteRenderer.Length; i++)
                {
                    silhouetteRenderer[i].color = silhouetteColor;
                }

                // Adding Dead also makes this Update skip everything from the next frame on, so
                // the state is added only once.
                if (transformComponent.localScale.x <= targetScale)
                { 
                    SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.Dead);
                }
            }
            else
            {
                transform.position += new Vector3(1, 0, 0) * Time.deltaTime * 1.5f;
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collidedWith)
    {
        if (collidedWith.name.Contains("Shortcut"))
        {
            collidedWithShortcut = true;
            // The start point is taken at contact, so the three-second path runs from the contact
            // point toward targetPosition.
            startPosition = transformComponent.position;
        }
    }
}
