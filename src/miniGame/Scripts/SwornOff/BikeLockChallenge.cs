using UnityEngine;

public class BikeLockChallenge : TimedMiniGame
{

	#region variables
	/// <summary>
	/// Order matters. Each enemy tool is beaten by the player lock at the same index, and the
	/// texture arrays and skin styles 2 to 5 follow this order. None must stay last.
	/// </summary>
	private enum PlayerTurnType {ULock, Chain, ComboLock, OLock, None}; //types of turns for player
	private enum EnemyTurnType {BoltCutters, HackSaw, LockPick, PryBar}; //types of turns for enemy
	private PlayerTurnType playerTurnType; //instance of player turn type
	private string playerChoice; //players choice for GUI
	private EnemyTurnType enemyTurnType; //instance of enemy turn type
	private string enemyChoice; //enemies for GUI
	private bool playerWon, enemyWon; //whether or not the player or the enemy won
	private Timer timer; //new Timer - used for counting down the time of each turn
	private float turnTimer, battleTimer; //timers for turn results and battle animations
	private string sguiText; //text for GUI
	private bool turnTaken, takeTurn; //turntimer
	private float startTimer; //countdown before the first turn
	private bool gameStarted; //minigame has started?
	private int correctAnswers, incorrectAnswers, totalAnswers; //for end game score

	//texture insertion for GUI
	[SerializeField]
	private Texture guiBackgroundChoice;
	[SerializeField]
	private Texture guiBackgrounArea;

	//enemy insertion for GUI
	[SerializeField]
	private SpriteRenderer enemyRenderer;
	float enemyTextureSize;

	//type of animation
	[SerializeField]
	private Animator anims;
	private int currentAnim, nextAnim;

	//array of textures
	[SerializeField]
	private Texture2D[] playerTextures;
	[SerializeField]
	private Texture2D[] unselectedPlayerTextures;
	[SerializeField]
	private Texture2D[] correctPlayerTextures;
	[SerializeField]
	private Texture2D[] incorrectPlayerTextures;
	private Texture currentPlayerTexture;
	float playerTextureSize;

	//display for GUI texture
	[SerializeField]
	private GUISkin skin;
	
	[SerializeField] 
	private float turnTime; //time per turn
	
	[SerializeField]
	private GameObject BattleSE, PlayerWinSE, EnemyWinSE; //sound effect objects

	#endregion // Variables


	// Use this for initialization
	void Start ()
	{ 
		timer = new Timer (turnTime); //timer used for the minigame

		//initialised placeholder strings and false booleans
		playerChoice = "Nothing";
		enemyChoice = "Nothing";
		playerWon = enemyWon = false;


		playerTextureSize = enemyTextureSize = 1; //texture sizes set to 1(to divide in the future)
		startTimer = 5; //wait 5 seconds
		gameStarted = false; //game doesnt start at the begining
		sguiText = string.Empty; //text for player answers
		totalAnswers = correctAnswers = incorrectAnswers = 0; //all answers equal 0
		// -1 differs from nextAnim 0, so the first Update pushes AnimState 0 to the animator.
		currentAnim = -1; //set to -1 incase of player miss
		nextAnim = 0;
		battleTimer = 0;


		base.InitMinigame ();

	}
	
	/// <summary>
	/// Overrides the serialized turnTime with 1.8 seconds; this requires timer, which Start
	/// creates.
	/// </summary>
	protected override void modifyDifficulty()
	{
		timer.TimerLength = 1.8f;

	}

	// Update is called once per frame
	void Update ()
	{
		
		base.UpdateMiniGame (); //update function in base MiniGames

		switch (MiniGame.CurrentState) //switch case for minigame operation
		{
		case MiniGame.State.titleCard: //title card
			break;

		case MiniGame.State.game: //what happens during minigame
			if (startTimer > 0) //wait 5 seconds
			{
				startTimer -= Time.deltaTime; //count down at the start
			}
			else if (!gameStarted) //game has'nt started but start timer has hit 0
			{
				gameStarted = true; //game starts
				newTurn(); //new lock is picked
			}
			else //game has started
			{
				if (timer.GetTicker() != timer.TimerLength) //if timer hasnt finished
				{
					// Truncates rather than rounds, so 1.2389 shows as 1.23.
					float temp = timer.GetTicker() * 100; //round the ticker to two decimals
					temp = (int)temp;
					temp = temp / 100;
					sguiText = "Thief used " + enemyChoice + ". Choose a defence! " + temp; //Letting player know whats happening
				}

				// Tick comes first so the clock advances every frame. A click or a timeout
				// resolves the turn and starts a 3-second result display.
				if (timer.Tick(true) || takeTurn) //if player picks or time runs out
				{
					takeTurn = false; //player stops picking
					startTurn(); //visiblity off
					turnTimer = 3.0f; //reset turntimer for next happening
				}

				if (turnTaken) //end of turn
				{
					// Held at reset while the result shows, so the turn clock starts full when
					// newTurn runs.
					timer.Reset(); //restart timer
					updateTurn(); //update visablty
				}
			}

			// After the win (5) or loss (6) animation, this returns to idle state 0 after 1.8
			// seconds.
			if (currentAnim == 5 || currentAnim == 6) //win or lose animation
			{
				battleTimer += Time.deltaTime;

				if (battleTimer >= 1.8f)
				{
					nextAnim = 0;
					battleTimer = 0;
				}
			}
			break;

		// Runs on every frame of the end state, so the result text and animation are reapplied
		// each frame.
		case MiniGame.State.end: //minigame ends
			currentPlayerTexture = null;
			currentAnim = 0; //end game, reset all values
			totalAnswers = correctAnswers + incorrectAnswers; //total value of correct and incorrect answers

			// Passing needs strictly more than 70%: 8 of 10 passes, 7 of 10 does not. With no
			// answers, 1/0 times 0 is NaN, which compares false and fails.
			if (1.0f/totalAnswers * correctAnswers > 0.7f) //if score is over 70% pass
			{
				sguiText = "Well done! You stopped the robber!";
				nextAnim = 5;
				anims.SetInteger("AnimState", nextAnim);
			}
			else //if score is under 70% fail
			{
				sguiText = "You Failed. The robber has stolen your bike.";
				nextAnim = 6;
			}
			break;
			
		}
		
		if(currentAnim != nextAnim)
		{
			anims.SetInteger("AnimState", nextAnim);
			currentAnim = nextAnim;
		}
	}

	private void checkTurn() //turn done for player and enemy
	{
		turnTaken = true;
		totalAnswers++;

		switch (enemyTurnType)
		{
		case EnemyTurnType.BoltCutters: //if enemy has used bolt cutters
			enemyChoice = "Bolt Cutters";
			if (playerTurnType == PlayerTurnType.ULock) //and players defence is ulock
			{
				playerCorrect(); //win
			}
			else
			{
				// On a miss, playerChoice is overwritten with the correct defence so the message
				// names it.
				playerChoice = "U-Lock";
				enemyCorrect(); //lose
			}
			break;
		case EnemyTurnType.HackSaw: //same as above...
			enemyChoice = "Hack Saw";
			if (playerTurnType == PlayerTurnType.Chain)
			{
				playerCorrect();
			}
			else
			{
				playerChoice = "Chain";
				enemyCorrect();
			}
			break;
		case EnemyTurnType.LockPick:
			enemyChoice = "Lock Pick";
			if (playerTurnType == PlayerTurnType.ComboLock)
			{
				playerCorrect();
			}
			else
			{
				playerChoice = "Combination Lock";
				enemyCorrect();
			}
			break;
		case EnemyTurnType.PryBar:
			enemyChoice = "Pry Bar";
			if (playerTurnType == PlayerTurnType.OLock)
			{
				playerCorrect();
			}
			else
			{
				playerChoice = "O-Lock";
				enemyCorrect();
			}
			break;
		}
	}

	private void playerCorrect()
	{
		sguiText = "Correct! " + playerChoice + " beats " + enemyChoice + "!"; //show what player has picked 
		currentPlayerTexture = playerTextures[(int)playerTurnType]; //texture for player
		nextAnim = 5;
		correctAnswers++; //count correct answers
		playerWon = true;
		Score += 10f; //increase minigame score
		Instantiate(PlayerWinSE);
	}

	private void enemyCorrect()
	{
		sguiText = "Wrong! You should have chosen " + playerChoice; //tell player what she should have picked
		// None means the clock ran out with no pick, so no player texture is shown and
		// playerTextures is never indexed with None.
		if (playerTurnType == PlayerTurnType.None) //miss out option
		{
			sguiText = "Too Slow... you should have chosen " + playerChoice;
			currentPlayerTexture = null;
		}
		else
		{
			currentPlayerTexture = playerTextures[(int)playerTurnType];
		}
		nextAnim = 6;
		incorrectAnswers ++; //for minigame score
		enemyWon = true;
		// Only subtracts when Score is above zero, so a wrong answer at zero costs nothing.
		if (Score > 0) //make sure player wont have negative score
		{
			Score -= 10f;
		}
		Instantiate(EnemyWinSE); //play sound effect
	}	

	private void startTurn()
	{
		checkTurn();
	}

	private void updateTurn()
	{
		turnTimer -= Time.deltaTime; //machine picks lock

		if (turnTimer <= 0) //new turn for next lock
		{
			turnTaken = false;
			newTurn();
		}
	}

	private void newTurn() //start new turn, new lock
	{

		// Random.Range with ints excludes the upper bound, so 0 to 3 covers all four tools.
		int lockChoice = Random.Range (0, 4);
		enemyTurnType = (EnemyTurnType) lockChoice;

		switch (enemyTurnType) //reset enmies choice incase
		{
		case EnemyTurnType.BoltCutters:
			enemyChoice = "Bolt Cutters";
			break;
		case EnemyTurnType.HackSaw:
			enemyChoice = "Hack Saw";
			break;
		case EnemyTurnType.LockPick:
			enemyChoice = "Lock Pick";
			break;
		case EnemyTurnType.PryBar:
			enemyChoice = "Pry Bar";
			break;
		}
		// If no button is pressed before the clock runs out, None stays, and checkTurn treats it
		// as a miss.
		playerTurnType = PlayerTurnType.None; //show that player hasnt picked
		// Animator states 1 to 4 show the chosen tool; 0 is idle, 5 is win and 6 is loss.
		nextAnim = lockChoice + 1;
		currentPlayerTexture = null;

		timer.Reset(); //reset timer
		enemyWon = playerWon = false; //reset booleans
		Instantiate (BattleSE); //play sound effect
	}


	void OnGUI() //GUI OPERATION!!!!!
	{

		// GameStarted is the base flag, while gameStarted is set only after the five-second
		// countdown. So the bottom text can show before the defence buttons do.
		if (!GameStarted) //not in the minigame
		{
			return;
		}
		Utility.SetGUIScalingMatrix(); //GUI scaling applied
		GUI.skin = skin; //GUI skins specified - forced
		float w, h;
		Rect r;

		// If DevScreenSize were 1280 by 720, this panel would be 408 wide and 498.4 high, 20 in
		// from the top right.
		w = Utility.DevScreenSize.x * .35f - 40; //width and height for player interface
		h = Utility.DevScreenSize.y * .72f - 20;
		r = new Rect(Utility.DevScreenSize.x - w - 20, 20, w, h); //the way it should look

		//present the interface
		if (gameStarted)
		{
			GUI.Box (r, string.Empty, "Weapon_Box");
			GUILayout.BeginArea(r);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(30);
			// Button is called before the flag checks so the layout is the same on every GUI
			// event; the flags allow one pick per turn. Two rows share the height left after 90
			// units of spacing.
			if (GUILayout.Button(string.Empty, "Button_ULock", GUILayout.Height((r.height - 90)/2)) && !turnTaken && !takeTurn) //if button pressed && isnt picking
			{
				playerTurnType = PlayerTurnType.ULock;
				playerChoice = "U-Lock";
				takeTurn = true;
			}
			GUILayout.Space(30);
			if (GUILayout.Button(string.Empty, "Button_Chain", GUILayout.Height((r.height - 90)/2)) && !turnTaken && !takeTurn)
			{
				playerTurnType = PlayerTurnType.Chain;
                playerChoice = "Chain";
				takeTurn = true;
			}
			GUILayout.Space(30);
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(30);
			if (GUILayout.Button(string.Empty, "Button_Combo", GUILayout.Height((r.height - 90)/2)) && !turnTaken && !takeTurn)
			{
				playerTurnType = PlayerTurnType.ComboLock;
				playerChoice = "Combination Lock";
				takeTurn = true;
			}
			GUILayout.Space(30);
			if (GUILayout.Button(string.Empty, "Button_OLock", GUILayout.Height((r.height - 90)/2)) && !turnTaken && !takeTurn)
			{
				playerTurnType = PlayerTurnType.OLock;
                playerChoice = "O-Lock";
				takeTurn = true;
			}
			GUILayout.Space(30);
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}

		w = Utility.DevScreenSize.x - 40; //width and height for bottom text area + enemy options
		h = Utility.DevScreenSize.y * .28f - 40;
		r = new Rect(20, Utility.DevScreenSize.y - h - 20, w, h); //the way it should look

		if (GameStarted)
		{
			GUI.Box (r, string.Empty, "Bottom_Box");
			GUI.Label (r, sguiText, "Text");
		}

		if (MiniGame.CurrentState == MiniGame.State.game) //if in game
		{
			if (playerWon) //play animation for winnings
			{
				switch (playerTurnType)
				{
				case PlayerTurnType.ULock:
					// Skin custom styles 2 to 5 must be the ULock, Chain, Combo and OLock button
					// styles, in the order of the texture arrays.
					GUI.skin.customStyles[2].normal.background = correctPlayerTextures[0];
					break;
				case PlayerTurnType.Chain:
					GUI.skin.customStyles[3].normal.background = correctPlayerTextures[1];
					break;
				case PlayerTurnType.ComboLock:
					GUI.skin.customStyles[4].normal.background = correctPlayerTextures[2];
					break;
				case PlayerTurnType.OLock:
					GUI.skin.customStyles[5].normal.background = correctPlayerTextures[3];
					break;
				}
				// Multiplies by (1 - 2 * deltaTime) on each OnGUI call, so the size decays roughly
				// like e^(-2t). OnGUI runs more than once per frame, which speeds this up.
				enemyTextureSize -= enemyTextureSize * Time.deltaTime * 2; //resize/distort the render
				playerTextureSize = 1;
			}
			else if (enemyWon) //or play animation for loss
			{
				switch (playerTurnType)
				{
				case PlayerTurnType.ULock:
					GUI.skin.customStyles[2].normal.background = incorrectPlayerTextures[0];
					break;
				case PlayerTurnType.Chain:
					GUI.skin.customStyles[3].normal.background = incorrectPlayerTextures[1];
					break;
				case PlayerTurnType.ComboLock:
					GUI.skin.customStyles[4].normal.background = incorrectPlayerTextures[2];
					break;
				case PlayerTurnType.OLock:
					GUI.skin.customStyles[5].normal.background = incorrectPlayerTextures[3];
					break;
				}
				// After marking the player's pick wrong, the counter to the enemy tool is shown as
				// correct; it shares the tool's index.
				switch (enemyTurnType)
				{
				case EnemyTurnType.BoltCutters:
					GUI.skin.customStyles[2].normal.background = correctPlayerTextures[0];
					break;
				case EnemyTurnType.HackSaw:
					GUI.skin.customStyles[3].normal.background = correctPlayerTextures[1];
					break;
				case EnemyTurnType.LockPick:
					GUI.skin.customStyles[4].normal.background = correctPlayerTextures[2];
					break;
				case EnemyTurnType.PryBar:
					GUI.skin.customStyles[5].normal.background = correctPlayerTextures[3];
					break;
				}
				playerTextureSize -= playerTextureSize * Time.deltaTime * 2; //resize/distort the render
				enemyTextureSize = 1; //simply show the renders
			}
			else
			{
				// Neither side has won yet, so every button gets its locked look and both renders
				// return to full size.
				for (int i = 0; i < unselectedPlayerTextures.Length; i++) //if player hasnt picked just show it locked
				{

					// Assumes the skin has at least unselectedPlayerTextures.Length + 2 custom
					// styles.
					GUI.skin.customStyles[i+2].normal.background = unselectedPlayerTextures[i];

				}
				enemyTextureSize = 1;
				playerTextureSize = 1;
				
			}
		}

		// Only playerTextureSize scales the drawn render, shrinking it after a loss.
		w = Utility.DevScreenSize.x * .1f * playerTextureSize; //GUI size for the render of player and enemy
		h = Utility.DevScreenSize.y * .2f * playerTextureSize;
		r = new Rect(Utility.DevScreenSize.x * .4f, Utility.DevScreenSize.y * .55f, w, h); //position of image - look
		GUI.Box (r, currentPlayerTexture, GUIStyle.none); //show render instance
		

		// The scaling matrix is reset before OnBlackOutGUI draws.
		Utility.ResetGUIScalingMatrix(); //reset GUI
		OnBlackOutGUI(); //blackout effect
	}
}
