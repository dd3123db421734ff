using UnityEngine;

/// <summary>
/// Simple sprite set is a collection of animations stored in an array.
/// In order to change which animation is being played, you call change
/// set and then pass it whichever animation you want to use (you can pass
/// it the name or the index). 
/// </summary>
public class SimpleSpriteSet : MonoBehaviour 
{
	[SerializeField] private SpriteSet[] animSets;
	[SerializeField] private float framesPerSecond = 2;

	private SpriteRenderer spriteRenderer;
	private Timer frameTimer;
	private int frameIndex;
	private int setIndex;
	
	// Use this for initialization
	void Start () 
	{
		this.spriteRenderer = GetComponent<SpriteRenderer>();
		// With the default 2 fps, the frame changes every 0.5 s.
		this.frameTimer = new Timer(1/this.framesPerSecond);
		
		this.frameIndex = this.setIndex = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Sets with no frames are never animated.
		if( this.animSets[setIndex].SetLength > 0 )
		{
			if( this.frameTimer.Tick(true) )
			{
				++this.frameIndex;
				// Frames wrap to 0 at the end of the current set.
				if( this.frameIndex >= this.animSets[setIndex].SetLength )
					this.frameIndex = 0;
				
				updateSprite();
			}
		}
	}

	/// <summary>
	/// Changes which set is being played. 
	/// </summary>
	/// <param name="name">The name of the animation you want to play.</param>
	public void ChangeSet( string name )
	{
		// The first set with a matching name wins. No match logs a warning and leaves the current
		// set playing.
		for( int i = 0; i < this.animSets.Length; ++i )
		{
			if( animSets[i].SetName == name )
			{
				ChangeSet(i);
				return;
			}
		}
		
		Debug.LogWarning("Unable to Find set " + name);
	}

	/// <summary>
	/// Changes which set is being played.
	/// </summary>
	/// <param name="i">The index of the animation you want to play</param>
	public void ChangeSet( int i)
	{
		// i is not range-checked and must index animSets. Frame 0 shows at once and frame timing
		// restarts.
		this.setIndex = i;
		this.frameIndex = 0;
		updateSprite();
		this.frameTimer.Reset();
	}

	/// <summary>
	/// Gets the name of the set at the index specified
	/// </summary>
	/// <returns>The set name.</returns>
	/// <param name="i">The index of the set you want the name of.</param>
	public string GetSetName( int i )
	{
		return this.animSets[i].SetName;
	}
	
	private void updateSprite()
	{
		this.spriteRenderer.sprite = this.animSets[this.setIndex][this.frameIndex];
	}
}
