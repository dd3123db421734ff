using UnityEngine;

/// <summary>
/// Something the player must deal with in the lock-up game (shut a window, set the alarm...).
/// The game primes the objectives it picks and puts the others in their default (done) state.
/// </summary>
public class GameObjective : MonoBehaviour, iGameObjective
{
	[SerializeField]
	private bool alwaysInScene;

	// The hint in the list that stands for this objective; set by the game.
	[HideInInspector]
	public Hint hint;

	protected bool complete;

	public bool AlwaysInScene
	{
		get { return alwaysInScene; }
	}

	public bool Complete
	{
		get { return complete; }
	}

	/// <summary>
	/// Makes this objective one the player has to complete.
	/// </summary>
	public virtual void primeObjective()
	{
		complete = false;
	}

	/// <summary>
	/// Leaves this objective out of the game: it counts as done.
	/// </summary>
	public virtual void setDefaultState()
	{
		complete = true;
	}
}
