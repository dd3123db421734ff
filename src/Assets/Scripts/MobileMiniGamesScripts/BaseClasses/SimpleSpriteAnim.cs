/*
 * Steps a SpriteRenderer through a sprite list at a fixed frame rate. With looping it wraps to the
 * first frame; without it, it stops on the last frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SimpleSpriteAnim : MonoBehaviour 
{
	[SerializeField] private Sprite[] sprites;
	[SerializeField] private bool looping;
	[SerializeField] private float framesPerSecond;

	SpriteRenderer spriteRenderer;
	Timer frameTimer;
	int index;

	// Use this for initialization
	void Start ()
	{
		this.spriteRenderer = GetComponent<SpriteRenderer>();
		// The frame interval is 1/framesPerSecond, for example 4 fps gives 0.25 s per frame.
		this.frameTimer = new Timer(1/this.framesPerSecond );
		this.index = 0;
		updateSprite();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( this.index < this.sprites.Length )
		{
			if( this.frameTimer.Tick(true) )
			{
				this.index++;
				
				// Without looping the index is left at Length. That stops further updates while
				// the last sprite stays shown.
				if( this.index == this.sprites.Length && looping )
					this.index = 0;
				
				if( this.index < this.sprites.Length )
					updateSprite();
			}
		}
	}
	
	private void updateSprite()
	{
		this.spriteRenderer.sprite = this.sprites[this.index];
	}

}
