// Cooking: the hands drop ingredients into the bowl; tapping those of a meal cooks it for its reward.
using System.Linq;
using UnityEngine;
using Xunit;

public class CookingTests
{
	// The starting ingredients rest on the bowl's floor at these x (SpawnControl.moveStartingIngredients).
	private static readonly string[] Starting = { "Cheese", "Potatoes", "Meat", "Sauce" };
	/// <summary>
	/// Maps a starting ingredient to its resting spot: x is 0.85 plus 2 times its index in
	/// Starting, and y is -2.5. Meat has index 2, so it rests at (4.85, -2.5). A name that is not
	/// in Starting gets index -1, which gives x = -1.15.
	/// </summary>
	private static Vector3 Resting(string ingredient) { return new Vector3(0.85f + 2f * System.Array.IndexOf(Starting, ingredient), -2.5f, 0f); }

	/// <summary>
	/// Builds an ingredient prefab with a sprite, a body, a box collider and a child glow object
	/// that is handed to its Food. It then registers the prefab by name under the cooking
	/// ingredients resource path, where the game can load it.
	/// </summary>
	private static GameObject Ingredient(string name)
	{
		var prefab = Player.Prefab(name);
		prefab.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite(name);
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<BoxCollider2D>();
		var glow = Player.Prefab(name + "Glow");
		glow.AddComponent<SpriteRenderer>();
		glow.transform.parent = prefab.transform;
		Player.Set(prefab.AddComponent<Food>(), "glowObject", glow);
		Player.RegisterResource("Prefabs/Cooking/Ingredients/" + name, prefab);
		return prefab;
	}

	/// <summary>
	/// Builds a meal prefab from its reward and its ingredient prefabs. Its score texture is named
	/// after the meal, which is how the tests find the meal's card by Image in Player.Drawn.
	/// </summary>
	private static Meal Meal(string name, int reward, params GameObject[] ingredients)
	{
		var meal = Player.Prefab(name).AddComponent<Meal>();
		Player.Set(meal, "displayName", name);
		Player.Set(meal, "scoreReward", reward);
		Player.Set(meal, "ingredients", ingredients);
		Player.Set(meal, "scoreTexture", new Texture2D(300, 150) { name = name });
		Player.Set(meal, "mealColor", Color.yellow);
		return meal;
	}

	/// <summary>
	/// Builds a hand at the given point, with its spawn point one unit below it and its drop target
	/// standing alone at dropAt. The arm renderer is the hand's own sprite, which the skin colour
	/// test reads. The sleeve is a child named after the hand.
	/// </summary>
	private static Hand Hand(string name, Vector3 at, Vector3 dropAt)
	{
		var hand = new GameObject(name, typeof(SpriteRenderer));
		hand.transform.position = at;
		var spawn = new GameObject(name + "Spawn");
		spawn.transform.parent = hand.transform;
		spawn.transform.position = at + Vector3.down;
		var sleeve = new GameObject(name + "Sleeve", typeof(SpriteRenderer));
		sleeve.transform.parent = hand.transform;
		var target = new GameObject(name + "Target").transform;
		target.position = dropAt;
		var h = hand.AddComponent<Hand>();
		Player.Set(h, "spawnPosition", spawn.transform);
		Player.Set(h, "target", target);
		Player.Set(h, "armRenderer", hand.GetComponent<SpriteRenderer>());
		Player.Set(h, "sleeveRenderer", sleeve.GetComponent<SpriteRenderer>());
		Player.Set(h, "closedHandSprite", Player.BlankSprite("ClosedHand"));
		Player.Set(h, "openHandSprite", Player.BlankSprite("OpenHand"));
		Player.Set(h, "longSleeveSprite", Player.BlankSprite("LongSleeve"));
		Player.Set(h, "shortSleeveSprite", Player.BlankSprite("ShortSleeve"));
		return h;
	}

	/// <summary>The kitchen: the bowl (its area and a floor), two hands, the game with its art and sounds, the ingredients and meals.</summary>
	internal static void BuildKitchen()
	{
		Host.MiniGameBasics();
		var cheese = Ingredient("Cheese");
		var potatoes = Ingredient("Potatoes");
		var meat = Ingredient("Meat");
		var sauce = Ingredient("Sauce");
		// Both meals are registered under one resource path. Each meal uses two of the four
		// ingredients, and no ingredient belongs to both meals.
		Player.RegisterResource("Prefabs/Cooking/Meals",
			Meal("Cheesy Chips", 20, cheese, potatoes),
			Meal("Bolognese", 30, meat, sauce));
		var smoke = Player.Prefab("SmokeParticle");
		smoke.AddComponent<ParticleSystem>();
		smoke.AddComponent<Renderer>();
		Player.RegisterResource("Prefabs/Cooking/SmokeParticle", smoke);

		// The bowl area is a circle of radius 5 around (3.85, -1). The floor below it is a 12 by 1
		// box centred at (3.85, -3.5), so its top is at y = -3 and it spans x from -2.15 to 9.85.
		// That covers every resting spot from 0.85 to 6.85.
		var bowl = new GameObject("Bowl").AddComponent<CircleGizmo>();
		bowl.transform.position = new Vector3(3.85f, -1f, 0f);
		Player.Set(bowl, "radius", 5f);
		var floor = new GameObject("BowlFloor");
		// Ignore Raycast is Unity's built-in layer that the default raycast mask leaves out, so
		// ray queries using that mask pass through the floor.
		floor.layer = LayerMask.NameToLayer("Ignore Raycast");
		floor.transform.position = new Vector3(3.85f, -3.5f, 0f);
		floor.AddComponent<BoxCollider2D>().size = new Vector2(12f, 1f);

		var game = new GameObject("CookingGame");
		var cook = game.AddComponent<CookingGame>();
		// Relies on adding CookingGame also adding a SpawnControl to the same object. The hands
		// and the spawn timing are set on that SpawnControl.
		var spawner = game.GetComponent<SpawnControl>();
		// Both hands start high at y = 7 and drop toward targets at y = 3.5, with x of 2 and 3.85,
		// which lie inside the floor's span.
		Player.Set(spawner, "left", Hand("LeftHand", new Vector3(0f, 7f, 0f), new Vector3(2f, 3.5f, 0f)));
		Player.Set(spawner, "right", Hand("RightHand", new Vector3(8f, 7f, 0f), new Vector3(3.85f, 3.5f, 0f)));
		Player.Set(spawner, "timeBetweenSpawns", 4f);
		Player.Set(spawner, "minimumTimeBetweenSpawns", 1f);
		Player.Set(spawner, "minGravity", 0.3f);
		Player.Set(spawner, "maxGravity", 0.6f);
		Player.Set(cook, "skin", new GUISkin { name = "CookingSkin" });
		Player.Set(cook, "scoreComboTexture", Opening.Art("Combo"));
		Player.Set(cook, "ingredientSelectedTexture", Opening.Art("Selected"));
		Player.Set(cook, "bowlFullTexture", Opening.Art("BowlFull"));
		Player.Set(cook, "selectSFX", Player.Prefab("SelectSFX"));
		Player.Set(cook, "smokeSFX", Player.Prefab("SmokeSFX"));
		Player.Set(cook, "comboSFX", Player.Prefab("ComboSFX"));
		Player.Set(cook, "minigameAudio", new[] { Opening.Music("CookingMusic") });
		cook.BlackScreen = Opening.Art("Black");
	}

	/// <summary>
	/// Starts a fresh host and gives SafetyTips an empty builder, because the end of a game loads
	/// that scene. It then plays the given game (Cooking by default) in the kitchen, waits up to 5
	/// s for it to start, and runs 1.5 s more before returning.
	/// </summary>
	private static CookingGame Cook(GameEvent game = null)
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", () => { });
		Host.FreePlay(game ?? Games.Cooking, BuildKitchen);
		var cook = Object.FindObjectOfType<CookingGame>();
		Assert.True(Player.RunUntil(() => cook.GameStarted, 5f));
		Player.RunFor(1.5f);
		return cook;
	}

	private static void TapMeal(params string[] ingredients)
	{
		// Taps happen in the given order, each at the resting spot of its starting ingredient.
		foreach (var name in ingredients) Player.TapWorld(Resting(name));
	}

	/// <summary>
	/// Single throws unless exactly one active Food lies within 0.1 of the resting spot, so this
	/// also checks that nothing else has landed there.
	/// </summary>
	private static Food At(string name) { return Object.FindObjectsOfType<Food>().Single(f => f.gameObject.activeSelf && (f.transform.position - Resting(name)).magnitude < 0.1f); }

	[Fact]
	public void TappingTheIngredientsOfAMealInTheBowlCooksItForItsRewardAndTimeBonus()
	{
		var cook = Cook();
		// The expected ticker is this reading minus 94/60 s (about 1.57 s) of play, plus 2 s for
		// the meal. For example, a reading of 60 must become about 60.43, compared to two
		// decimals.
		float ticker = cook.levelOverTimer.GetTicker();
		Food cheese = At("Cheese"), potatoes = At("Potatoes"), meat = At("Meat");

		TapMeal("Cheese", "Potatoes");
		Player.RunFor(1.5f);

		Assert.Equal(20, cook.Score);
		Assert.Equal(ticker - 94 / 60f + 2f, cook.levelOverTimer.GetTicker(), 2);
		Assert.Contains(Player.Drawn, d => d.Image == "Cheesy Chips");
		// Cooked ingredients fade below full alpha, while Meat, which is not in the meal, stays at
		// 1.
		Assert.True(cheese.renderer.material.color.a < 1f && potatoes.renderer.material.color.a < 1f);
		Assert.Equal(1f, meat.renderer.material.color.a);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ASelectionShowsItsPossibleMealsAndAWrongOneCooksNothing()
	{
		var cook = Cook();
		Food cheese = At("Cheese"), meat = At("Meat");

		// A single selected ingredient already shows the meals it can still make, here only Cheesy
		// Chips, and scores nothing on its own.
		TapMeal("Cheese");
		Assert.Contains(Player.Drawn, d => d.Image == "Cheesy Chips");
		Assert.DoesNotContain(Player.Drawn, d => d.Image == "Bolognese");
		Player.RunFor(1.5f);
		Assert.Equal(0, cook.Score);

		// Cheese with Meat matches no meal. The score stays 0, the selection highlight is gone,
		// and both ingredients remain in the bowl.
		TapMeal("Meat");
		Player.RunFor(1.5f);
		Assert.Equal(0, cook.Score);
		Assert.DoesNotContain(Player.Drawn, d => d.Image == "Selected");
		Assert.True(cheese.InBowl && meat.InBowl);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheHandsWearTheSavedTopAndDropIngredientsIntoTheBowl()
	{
		Host.Start();
		// The outfit is saved before the game starts so that the kitchen is built with it. The
		// long top is expected to pick the long sleeve sprite.
		var outfit = new CustomisationCollection();
		outfit.Load();
		outfit.CurrentValues.NameOfTopItem = "Hoodie (Long)";
		outfit.CurrentValues.ColorOfTopItem = Color.red;
		outfit.CurrentValues.ColorOfSkinItem = Color.gray;
		outfit.Save();
		Host.FreePlay(Games.Cooking, BuildKitchen);
		// Eight seconds let the hands drop ingredients beside the four starting ones, so more than
		// five active ones end up in the bowl.
		Player.RunFor(8f);

		var sleeve = GameObject.Find("LeftHandSleeve").GetComponent<SpriteRenderer>();
		Assert.Equal("LongSleeve", sleeve.sprite.name);
		Assert.Equal(Color.red, sleeve.color);
		Assert.Equal(Color.gray, GameObject.Find("RightHand").GetComponent<SpriteRenderer>().color);
		Assert.True(Object.FindObjectsOfType<Food>().Count(f => f.gameObject.activeSelf && f.InBowl) > 5);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TimeOutPlaysTheLastFiveSecondsThenEndsWithTheScoreAsGradCaps()
	{
		// The two meals score 20 + 30 = 50, which the end message reports as 1 Grad Cap.
		var cook = Cook(Games.Make("Cooking", "Cooking", 10, 0, 50, 100, 150, 200, 250));
		TapMeal("Cheese", "Potatoes");
		Player.RunFor(1.5f);
		TapMeal("Meat", "Sauce");
		Player.RunFor(1.5f);

		// Near the end the level timer is expected to switch to a 5 s length. The game must still
		// be running 4.5 s later and must end within the next second.
		Assert.True(Player.RunUntil(() => cook.levelOverTimer.TimerLength == 5f, 15f));
		Player.RunFor(4.5f);
		Assert.Equal(MiniGame.State.game, MiniGame.CurrentState);
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 1f));
		// One more step lets the end screen draw its summary before it is checked.
		Player.Step();
		Assert.Contains(Player.Drawn, d => d.Text == "You managed to complete 2 meals!");

		// Clicking Finished leaves for SafetyTips, and by then the notice board's end message
		// holds the score.
		Player.Click("Finished");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 2f));
		Assert.Equal("You got a score of 50\nYou got 1 Grad Cap", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}
}
