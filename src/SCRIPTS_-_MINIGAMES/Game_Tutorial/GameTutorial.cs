/*
 * Fades a tutorial overlay out and then removes it. A caller invokes FadeOut, and from then on
 * each frame lowers the alpha of every child TextMesh material and SpriteRenderer. When the timer
 * passes zero, the object is destroyed. The children are gathered once in Start, so children added
 * later are not faded.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour
{
	#region Variables

	[SerializeField]
	private float minigameDelayTime;

	private TextMesh[] textMeshes;
	private SpriteRenderer[] spriteRenderers;

	[SerializeField]
	private float fadeOutTime = 1.0f;

	private float fadeTimer;
	#endregion

	void Awake()
	{

	}
	
	#region Unity_Funcs

	// Use this for initialization
	void Start()
	{
		textMeshes = GetComponentsInChildren<TextMesh>();
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		if (FadeOutTutorial)
		{
			if (fadeTimer >= 0)
			{
				fadeTimer -= Time.deltaTime;
				FadeOutElements();
			}
			else
			{
				EndTutorial();
			}
		}
	}
	#endregion

	#region Public_Funcs

	public bool FadeOutTutorial { get; private set; }

	public float MinigameDelayTime
	{
		get
		{
			return minigameDelayTime;
		}
	}

	public void FadeOut()
	{
		FadeOutTutorial = true;
		fadeTimer = fadeOutTime;
	}

	public void EndTutorial()
	{
		Destroy(gameObject);
	}
	#endregion

	void FadeOutElements()
	{
		Color alpha = Color.white;
		// Alpha falls linearly from 1 to 0. With fadeOutTime 1.0, the children are at alpha 0.75 a
		// quarter second after FadeOut. The colour itself is forced to white.
		alpha.a = fadeTimer / fadeOutTime;

		for (int i = 0; i < textMeshes.Length; i++)
		{
			textMeshes[i].renderer.material.color = alpha;
		}

		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].color = alpha;
		}
	}
}
