/*
 * Runs a character customisation screen where the player picks sprites and colours for a student's
 * child parts named Skin, Head, Top and Bottom, using a carousel of SpinningItems whose front slot
 * is drawn in place of the part being edited. Start loads saved unlocks and choices through
 * CustomisationCollection. On a returning visit it restores the saved look with Top selected; on a
 * first visit it randomises everything with Skin selected and saves at once. Taps and drags read
 * in Update call moveItems, which sends each carousel object one slot along, refills the hidden
 * back slot and rotates the list, while updateSwipe animates the move over two timed phases. OnGUI
 * draws the colour picker, the finish and randomise buttons and a confirm popup whose YES saves
 * and leaves the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NewCustomisationRoom : MonoBehaviour {

	public GUISkin myGuiSkin;
	public GameObject CurrentStudent;
	/// <summary>
	/// Carousel objects. Index 0 is the front slot showing the current choice, backItemPosition is
	/// the hidden slot opposite it, slot 1 is one step ahead and slot 5 one step behind. moveItems
	/// rotates the list after each swipe so these meanings stay tied to the index rather than to a
	/// fixed object.
	/// </summary>
	public List<GameObject> SpinningItems;
	public BackgroundMusic BackgroundAudioSource;
	public GameObject SwipeAudioClip;
	public GameObject ItemAudioClip;
	public GameObject ColorAudioClip;
	public GameObject LockedAudioClip;
	public GameObject RandomiseAudioClip;
	public GameObject FinishAudioClip;

	/// <summary>
	/// Any value other than NotSwiped makes Update run the swipe animation and blocks new input
	/// until updateSwipe sets it back.
	/// </summary>
	private SwipeState currentSwipeState = SwipeState.NotSwiped;
	private WardrobeScene wardrobeComponent;
	private CustomisationCollection customisationCollection;
	private GameObject currentlySelectedItem;
	/// <summary>
	/// Colour for the head list that is not in use: a clothes colour for hats while hair is shown,
	/// a hair colour while a hat is shown. moveItems swaps it with the head's colour whenever the
	/// carousel crosses between the two lists.
	/// </summary>
	private Color priorHeadColor;
	/// <summary>
	/// Unlocked sprites of the list being edited. currentItemChosen indexes this filtered list, not
	/// the full inspector list, so locked items are skipped.
	/// </summary>
	private List<Sprite> itemsToChooseFrom;
	private CustomisationColor[] colorsToChooseFrom;
	/// <summary>
	/// Bottom-right 250 by 250 button with a 10 unit margin, in development-screen units because
	/// OnGUI draws through the scaling matrix.
	/// </summary>
	private Rect finishButtonRect = new Rect(Utility.DevScreenSize.x - 260, Utility.DevScreenSize.y - 260, 250, 250);
	/// <summary>
	/// Bottom-left counterpart of the finish button, using the same units and margin.
	/// </summary>
	private Rect randomiseButtonRect = new Rect(10, Utility.DevScreenSize.y - 260, 250, 250);
	/// <summary>
	/// Colour picker area, rebuilt by setColorsToChooseFrom from the palette size; updateInput
	/// ignores releases inside it.
	/// </summary>
	private Rect topGUIRect;
	private Rect buttonArea;
	/// <summary>
	/// Colours given to carousel items while the selected part wears a costume sprite, which is
	/// always tinted white. Set by setSpinningItems and setHeadSpinningItems and reused by
	/// moveItems.
	/// </summary>
	private Color randomClothesColor;
	private Color randomHairColor;
	private Color randomHatColor;
	private Vector2 mouseStartPosition;
	/// <summary>
	/// True until the CharacterCustomised preference is saved, that is on a first visit. It enables
	/// skin colour randomisation, the first-visit setup path and the Intro destination.
	/// </summary>
	private bool chooseSkinColor;
	private bool useFastSpeed = true;
	private bool usingHair;
	private bool showConfirmPopup;
	/// <summary>
	/// Set when the popup closes so that the release which pressed YES or NO is not also read as a
	/// tap or swipe on the next Update.
	/// </summary>
	private bool skipNextInput;
	/// <summary>
	/// Largest horizontal travel, in raw screen pixels, for a press and release to count as a tap
	/// rather than a swipe.
	/// </summary>
	private int clickDistance = 20;
	/// <summary>
	/// Side of one colour swatch, one fifteenth of the development screen width.
	/// </summary>
	private int swatchSquareSide = (int)Utility.DevScreenSize.x / 15;
	/// <summary>
	/// Index into itemsToChooseFrom shown in the front slot; the four fields below keep each part's
	/// index while another part is being edited.
	/// </summary>
	private int currentItemChosen;
	private int currentSkinChosen;
	private int currentHeadChosen;
	private int currentTopChosen;
	private int currentBottomChosen;
	/// <summary>
	/// Slot opposite the front, drawn with alpha 0. moveItems refills its sprite before each
	/// rotation, so new items come into view from out of sight.
	/// </summary>
	private int backItemPosition = 3;
	/// <summary>
	/// Runs through a fast phase of fastSwipeLimit seconds and then a slow phase of slowSwipeLimit
	/// seconds, about 0.85 seconds per swipe in total.
	/// </summary>
	private float swipeTimer;
	private float fastSwipeLimit = 0.35f;
	private float slowSwipeLimit = 0.5f;

	public bool AllowInput {
		get;
		set;
	}

	public List<CustomisationItemInspector> SkinObjects = new List<CustomisationItemInspector>();
	/// <summary>
	/// Plain colours with no unlock flag; setColorsToChooseFrom wraps them as unlocked entries.
	/// </summary>
	public Color[] SkinColors = new Color[0];
	public List<CustomisationItemInspector> HairObjects = new List<CustomisationItemInspector>();
	public CustomisationColor[] HairColors = new CustomisationColor[0];
	public List<CustomisationItemInspector> HatObjects = new List<CustomisationItemInspector>();
	public List<CustomisationItemInspector> TopObjects = new List<CustomisationItemInspector>();
	public List<CustomisationItemInspector> BottomObjects = new List<CustomisationItemInspector>();
	public CustomisationColor[] ClothesColors = new CustomisationColor[0];
	/// <summary>
	/// Unlocked costumes add their head, top and bottom sprites to the hat, top and bottom lists
	/// through addCostumesToItems. Sprites whose name contains (Cos) are always tinted white.
	/// </summary>
	public UnlockableCostumeInspector[] Costumes = new UnlockableCostumeInspector[0];

	/// <summary>
	/// Entry point for a tap on a neighbour slot or a drag. moveItems changes currentItemChosen at
	/// once; the movement itself is played out frame by frame by updateSwipe.
	/// </summary>
	public void SetItemSwipe(SwipeState swipeState) {
		createAudioClip(SwipeAudioClip);
		currentSwipeState = swipeState;
		moveItems();
	}

	/// <summary>
	/// Switches editing to another student part. The previous part first has its index saved and
	/// takes the front carousel item's sprite and colour, so the carousel choice is committed
	/// before the carousel is rebuilt. Relies on currentlySelectedItem already being set, which
	/// Start does through randomiseStudent or loadCurrentValuesXML.
	/// </summary>
	public void SetSelectedItem(GameObject selectedItem) {
		createAudioClip(ItemAudioClip);
		setBackCurrentlyChosen();
		currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = true;
		currentlySelectedItem.GetComponent<SpriteRenderer>().sprite = SpinningItems[0].GetComponent<SpriteRenderer>().sprite;
		currentlySelectedItem.GetComponent<SpriteRenderer>().color = SpinningItems[0].GetComponent<SpriteRenderer>().color;
		currentlySelectedItem = selectedItem;
		// The newly selected part is hidden because the front carousel slot is drawn in its place.
		currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = false;
		changeTargetItemsAndColors();
		// Head items come from two lists, so they need the cross-list builder.
		if (currentlySelectedItem.name == "Head") {
			setHeadSpinningItems();
		} else {
			setSpinningItems();
		}
		// Resets the alphas of the back slot (0) and its two neighbours, slots 2 and 4 (0.25),
		// because setHeadSpinningItems keeps whatever alpha each slot already had.
		Color ourColour = currentlySelectedItem.GetComponent<SpriteRenderer>().color;
		ourColour.a = 0f;
		SpinningItems[backItemPosition].GetComponent<SpriteRenderer>().color = ourColour;
		ourColour = SpinningItems[backItemPosition - 1].GetComponent<SpriteRenderer>().color;
		ourColour.a = 0.25f;
		SpinningItems[backItemPosition - 1].GetComponent<SpriteRenderer>().color = ourColour;
		ourColour = SpinningItems[backItemPosition + 1].GetComponent<SpriteRenderer>().color;
		ourColour.a = 0.25f;
		SpinningItems[backItemPosition + 1].GetComponent<SpriteRenderer>().color = ourColour;
	}

	/// <summary>
	/// Recolours every carousel item while keeping each one's alpha, then copies the front item's
	/// colour onto the student part. For the head, items whose RGB equals priorHeadColor belong to
	/// the other hair or hat list and keep that colour; costume sprites stay white.
	/// </summary>
	public void SetItemColor(Color itemColor) {
		createAudioClip(ColorAudioClip);
		for (int i = 0; i < SpinningItems.Count; i++) {
			SpriteRenderer renderer = SpinningItems[i].GetComponent<SpriteRenderer>();
			Color ourColour = itemColor;
			ourColour.a = SpinningItems[i].GetComponent<SpriteRenderer>().color.a;
			if (currentlySelectedItem.name == "Head") {
				// Giving the item priorHeadColor's alpha makes the comparison below test RGB only.
				Color alphalessColour = SpinningItems[i].GetComponent<SpriteRenderer>().color;
				alphalessColour.a = priorHeadColor.a;
				if (alphalessColour == priorHeadColor) {
					ourColour = priorHeadColor;
					ourColour.a = SpinningItems[i].GetComponent<SpriteRenderer>().color.a;
				}
			}
			if (renderer.sprite.name.Contains("(Cos)")) {
				ourColour = new Color(1f, 1f, 1f, ourColour.a);
			} 
			renderer.color = ourColour;
		}
		currentlySelectedItem.GetComponent<SpriteRenderer>().color = SpinningItems[0].GetComponent<SpriteRenderer>().color;
	}

	/// <summary>
	/// Returns the top-left corner of the colour picker area; the index argument does not affect
	/// the result.
	/// </summary>
	public Vector2 GetColorPosition(int index) {
		Vector2 colourPosition = new Vector2(topGUIRect.x, topGUIRect.y);
		return colourPosition;
	}

	/// <summary>
	/// Hides the student's selected part and shows the front carousel item, the arrangement the
	/// rest of the class keeps while a part is being edited.
	/// </summary>
	public void FinishTutorialFlash() {
		if (currentlySelectedItem != null) {
			currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = false;
		}
		if (SpinningItems[0] != null) {
			SpinningItems[0].GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	// Use this for initialization
	void Start () {
		// Looks up the scene's music object by name and fades its music in.
		BackgroundAudioSource = GameObject.Find("Character_CreationBGM1").GetComponent<BackgroundMusic>();
		if (BackgroundAudioSource != null) {
			BackgroundAudioSource.FadeMusicIn();
		}
		// A stored 0, which is also the default when the key was never saved, marks a first visit.
		chooseSkinColor = PlayerPrefs.GetInt("CharacterCustomised", 0) == 0 ? true : false;
		float areaWidth = Utility.DevScreenSize.x * 0.8f;
		float areaHeight = Utility.DevScreenSize.y * 0.8f;
		// Confirm popup area: 80 percent of the development screen in each direction, centred,
		// leaving a 10 percent margin on every side.
		buttonArea = new Rect((Utility.DevScreenSize.x - areaWidth) / 2, (Utility.DevScreenSize.y - areaHeight) / 2, areaWidth, areaHeight);
		wardrobeComponent = GetComponent<WardrobeScene>();
		// Comes after wardrobeComponent and chooseSkinColor are set, since the setup path branches
		// on chooseSkinColor.
		setupCustomisationXML();
	}

	#region Setup Students - Create Random Student

	/// <summary>
	/// Gives every student part a random unlocked sprite and the head, top and bottom random
	/// colours; skin colour changes only on a first visit. Re-shows the part that was hidden for
	/// editing and ends with Skin selected and the carousel rebuilt around it.
	/// </summary>
	private void randomiseStudent() {
		if (currentlySelectedItem != null) {
			currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = true;
		}
		// Children are matched by name; children with other names are left untouched.
		foreach (Transform child in CurrentStudent.transform) {
			SpriteRenderer studentRenderer = child.GetComponent<SpriteRenderer>();
			switch (child.name) {
				case "Skin":
					currentSkinChosen = getRandomType(studentRenderer, SkinObjects);
					if (SkinColors.Length > 0 && chooseSkinColor) {
						studentRenderer.color = SkinColors[Random.Range(0, SkinColors.Length)];
					}
					// Skin becomes the edited part, so after randomising the carousel always shows
					// skins.
					currentlySelectedItem = child.gameObject;
					setItemsToChooseFrom(SkinObjects);
					setColorsToChooseFrom(SkinColors);
					currentItemChosen = currentSkinChosen;
					break;
				case "Head":
					getRandomHead(studentRenderer);
				break;
				case "Top":
					currentTopChosen = getRandomType(studentRenderer, TopObjects);
					// Costume tops are tinted white instead of getting a random clothes colour;
					// bottoms below follow the same rule.
					if (!studentRenderer.sprite.name.Contains("(Cos)")) {
						getRandomClothesColor(studentRenderer);
					} else {
						studentRenderer.color = Color.white;
					}
				break;
				case "Bottom":
					currentBottomChosen = getRandomType(studentRenderer, BottomObjects);
					if (!studentRenderer.sprite.name.Contains("(Cos)")) {
						getRandomClothesColor(studentRenderer);
					} else {
						studentRenderer.color = Color.white;
					}
				break;
			}
		}
		setSpinningItems();
		currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = false;
	}

	/// <summary>
	/// Sets a random unlocked sprite and returns its index among the unlocked sprites, the same
	/// indexing itemsToChooseFrom uses, so the result can serve as a current index. An empty list
	/// leaves the sprite unchanged and returns 0.
	/// </summary>
	private int getRandomType(SpriteRenderer rendererOfObject, List<CustomisationItemInspector> items) {
		if (items.Count == 0) {
			return 0;
		}
		List<Sprite> spritesToChooseFrom = getAvailableSprites(items);
		int randomChoice = Random.Range(0, spritesToChooseFrom.Count);
		rendererOfObject.sprite = spritesToChooseFrom[randomChoice];

		return randomChoice;
	}

	private void getRandomClothesColor(SpriteRenderer rendererOfObject) {
		if (ClothesColors.Length == 0) {
			return;
		}
		rendererOfObject.color = getRandomUnlockedColor(ClothesColors);
	}

	/// <summary>
	/// Picks hair or hat with equal odds from Random.Range(0, 2), then fills priorHeadColor from
	/// the other list's palette so a colour is ready when the carousel later crosses lists.
	/// </summary>
	private void getRandomHead(SpriteRenderer rendererOfObject) {
		usingHair = Random.Range(0, 2) == 0 ? false : true;

		if (usingHair) {
			currentHeadChosen = getRandomType(rendererOfObject, HairObjects);
			if (HairColors.Length > 0) {
				rendererOfObject.color = getRandomUnlockedColor(HairColors);
			}
			priorHeadColor = getRandomUnlockedColor(ClothesColors);
		} else {
			currentHeadChosen = getRandomType(rendererOfObject, HatObjects);
			if (rendererOfObject.sprite == null || !rendererOfObject.sprite.name.Contains("(Cos)")) {
				getRandomClothesColor(rendererOfObject);
			} else {
				rendererOfObject.color = Color.white;
			}
			priorHeadColor = getRandomUnlockedColor(HairColors);
		}
	}

	/// <summary>
	/// Picks uniformly among unlocked colours only. Integer Random.Range excludes its upper bound,
	/// so three unlocked colours give index 0, 1 or 2; with none unlocked the list is empty and
	/// indexing it throws.
	/// </summary>
	private Color getRandomUnlockedColor(CustomisationColor[] colors) {
		List<Color> unlockedColors = new List<Color>();
		for (int i = 0; i < colors.Length; i++) {
			if (colors[i].Unlocked) {
				unlockedColors.Add(colors[i].ColorForItem);
			}
		}
		return unlockedColors[Random.Range(0, unlockedColors.Count)];
	}

	#endregion

	#region Setup Customisation XML
	/// <summary>
	/// Loads saved unlocks and choices. Costume flags are applied before addCostumesToItems so only
	/// unlocked costumes join the item lists, and the appended costume entries sit after the scene
	/// items, so the positional unlock copy below lines up the scene items first.
	/// </summary>
	private void setupCustomisationXML() {
		customisationCollection = new CustomisationCollection();
		customisationCollection.FileName = "CharacterCustomisation";
		customisationCollection.Load();
		unlockCostumeItemsFromXML(ref Costumes, customisationCollection.Costumes);
		addCostumesToItems();

		// We're meant to choose hair and clothes colours.
		if (!chooseSkinColor) {
			unlockItemsFromXML(ref HairObjects, customisationCollection.HairGroup.ItemsInGroup);
			unlockItemsFromXML(ref HatObjects, customisationCollection.ClothesGroup.HatItemsInGroup);				
			unlockItemsFromXML(ref TopObjects, customisationCollection.ClothesGroup.TopItemsInGroup);				
			unlockItemsFromXML(ref BottomObjects, customisationCollection.ClothesGroup.BottomItemsInGroup);	

			// A returning visit takes the palettes, with their unlock flags, from the saved file
			// instead of the inspector.
			HairColors = customisationCollection.HairGroup.ColorsForGroup;
			ClothesColors = customisationCollection.ClothesGroup.ColorsForGroup;
	
			// Restores saved sprites and colours and makes Top the selected part, which the
			// following lines depend on.
			loadCurrentValuesXML();
			
			setItemsToChooseFrom(TopObjects);
			setColorsToChooseFrom(ClothesColors);
			currentItemChosen = currentTopChosen;
			setSpinningItems();
			// The student's top is hidden and given the front item's colour so that the two match
			// when the carousel is committed later.
			currentlySelectedItem.GetComponent<SpriteRenderer>().enabled = false;
			currentlySelectedItem.GetComponent<SpriteRenderer>().color = SpinningItems[0].GetComponent<SpriteRenderer>().color;
			SpinningItems[0].GetComponent<SpriteRenderer>().enabled = true;
		// We haven't done the first part before.
		} else {
			// First visit: randomise, then save the result together with the inspector's item
			// lists and palettes straight away so a later visit finds a complete file.
			randomiseStudent();
			setItemsToChooseFrom(SkinObjects);
			setColorsToChooseFrom(SkinColors);
			setCurrentValuesXML();

			customisationCollection.HairGroup = new CustomisationGroup(HairObjects.ToArray(), HairColors);									
			customisationCollection.ClothesGroup = new ClothesCustomisationGroup(HatObjects.ToArray(), TopObjects.ToArray(), BottomObjects.ToArray(), ClothesColors);									
			customisationCollection.Save();

			setSpinningItems();
		}
	}
	#endregion

	#region Setup Items and Colors to Choose From

	/// <summary>
	/// Keeps only unlocked sprites, in list order; the same filter as getAvailableSprites, so
	/// indices from either agree.
	/// </summary>
	private void setItemsToChooseFrom(List<CustomisationItemInspector> items) {
		itemsToChooseFrom = new List<Sprite>();
		for (int i = 0; i < items.Count; i++) {
			if (items[i].Unlocked) {
				itemsToChooseFrom.Add(items[i].Item);
			}
		}
	}

	private List<Sprite> getAvailableSprites(List<CustomisationItemInspector> itemsToCheck) {
		List<Sprite> spritesToReturn = new List<Sprite>();
		for (int i = 0; i < itemsToCheck.Count; i++) {
			if (itemsToCheck[i].Unlocked) {
				spritesToReturn.Add(itemsToCheck[i].Item);
			}
		}
		return spritesToReturn;
	}

	/// <summary>
	/// Overload for plain skin colours, wrapped as unlocked entries. The picker is centred, half
	/// the colour count in swatches wide and two swatches high for two rows; for example 8 colours
	/// give a width of 4 swatches starting 2 swatches left of centre, using integer division.
	/// </summary>
	private void setColorsToChooseFrom(Color[] colors) {
		colorsToChooseFrom = new CustomisationColor[colors.Length];
		for (int i = 0; i < colors.Length; i++) {
			colorsToChooseFrom[i] = new CustomisationColor();
			colorsToChooseFrom[i].ColorForItem = colors[i];
			colorsToChooseFrom[i].Unlocked = true;
		}
		topGUIRect = new Rect((Utility.DevScreenSize.x / 2) - ((colors.Length / 4) * swatchSquareSide), 10.0f, (colors.Length / 2)*swatchSquareSide, (swatchSquareSide * 2));
	}

	/// <summary>
	/// Uses the given array itself, with its unlock flags, so locked colours appear as locked
	/// buttons in OnGUI.
	/// </summary>
	private void setColorsToChooseFrom(CustomisationColor[] colors) {
		colorsToChooseFrom = colors;
		topGUIRect = new Rect((Utility.DevScreenSize.x / 2) - ((colors.Length / 4) * swatchSquareSide), 10.0f, (colors.Length / 2)*swatchSquareSide, (swatchSquareSide * 2));
	}

	#endregion

	#region Spinning Items

	/// <summary>
	/// Fills the carousel around currentItemChosen: slot 0 the current item, 1 and 2 one and two
	/// ahead, 5 and 4 one and two behind, each wrapping round the unlocked list, with alphas 1,
	/// 0.66, 0.25 and 0 for the hidden slot 3. Example with 5 items and index 4: slots 0 to 5 get
	/// items 4, 0, 1, 1, 2, 3.
	/// </summary>
	private void setSpinningItems() {
		SpriteRenderer currentRenderer = currentlySelectedItem.GetComponent<SpriteRenderer>();
		Color rendererColor;
		int currentChoice = currentItemChosen;
		randomClothesColor = getRandomUnlockedColor(colorsToChooseFrom);
		for (int i = 0; i < SpinningItems.Count; i++) {
			SpriteRenderer spinRenderer = SpinningItems[i].GetComponent<SpriteRenderer>();
			// A costume part carries no usable tint, so non-costume carousel items get a random
			// palette colour instead.
			if (currentRenderer.sprite.name.Contains("(Cos)")) {
				rendererColor = randomClothesColor;
			} else {
				rendererColor = currentRenderer.color;
			}
			switch (i) {
			case 0:
				currentChoice = currentItemChosen;
				rendererColor.a = 1;
				break;
			case 1:
				currentChoice = currentItemChosen + 1;
				rendererColor.a = 0.66f;
				break;
			case 2:
				// The +1 step is wrapped before the second step is added; the check after the
				// switch then wraps the +2 result.
				currentChoice = currentItemChosen + 1;
				if (currentChoice >= itemsToChooseFrom.Count) {
					currentChoice = 0;
				}
				currentChoice++;
				rendererColor.a = 0.25f;
				break;
			// Slot 3 keeps the index left over from slot 2; it is invisible at alpha 0 and
			// moveItems refills it before it comes into view.
			case 3:
				rendererColor.a = 0;
				break;
			case 4:
				currentChoice = currentItemChosen - 1;
				if (currentChoice < 0) {
					currentChoice = itemsToChooseFrom.Count - 1;
				}
				currentChoice--;
				rendererColor.a = 0.25f;
				break;
			case 5:
				currentChoice = currentItemChosen - 1;
				rendererColor.a = 0.66f;
				break;
			}
			if (currentChoice < 0) {
				currentChoice = itemsToChooseFrom.Count - 1;
			} else if (currentChoice >= itemsToChooseFrom.Count) {
				currentChoice = 0;
			}
			spinRenderer.sprite = itemsToChooseFrom[currentChoice];
			spinRenderer.color = rendererColor;
			if (spinRenderer.sprite.name.Contains("(Cos)")) {
				spinRenderer.color = new Color(1f, 1f, 1f, spinRenderer.color.a);
			}
			// Carousel items draw at the same sorting order as the part they stand for.
			spinRenderer.sortingOrder = currentRenderer.sortingOrder;
		}
	}

	/// <summary>
	/// Head version of setSpinningItems: the hair and hat lists form one loop, so stepping past
	/// either end of the list in use continues into the other list, whose items take
	/// priorHeadColor. Unlike setSpinningItems it keeps each slot's existing alpha. Example with 3
	/// hairs, 2 hats, hair in use and index 2: slots 0, 1, 2, 4, 5 show hair 2, hat 0, hat 1, hair
	/// 0, hair 1, and slot 3 repeats hair 2.
	/// </summary>
	private void setHeadSpinningItems() {
		SpriteRenderer currentRenderer = currentlySelectedItem.GetComponent<SpriteRenderer>();
		Color rendererColor;
		int currentChoice = currentItemChosen;
		randomHairColor = getRandomUnlockedColor(HairColors);
		randomHatColor = getRandomUnlockedColor(ClothesColors);
		// This local list hides the itemsToChooseFrom field, so switching lists per slot leaves
		// the field unchanged.
		List<Sprite> itemsToChooseFrom;
		for (int i = 0; i < SpinningItems.Count; i++) {
			SpriteRenderer spinRenderer = SpinningItems[i].GetComponent<SpriteRenderer>();
			if (currentRenderer.sprite.name.Contains("(Cos)")) {
				if (usingHair) {
					rendererColor = randomHairColor;
				} else {
					rendererColor = randomHatColor;
				}
			} else {
				rendererColor = currentRenderer.color;
			}
			if (usingHair) {
				itemsToChooseFrom = getAvailableSprites(HairObjects);
			} else {
				itemsToChooseFrom = getAvailableSprites(HatObjects);
			}
			currentChoice = currentItemChosen;
			switch (i) {
			case 0:
				currentChoice = currentItemChosen;
				break;
			case 1:
				currentChoice = currentItemChosen + 1;
				if (currentChoice >= itemsToChooseFrom.Count) {
					currentChoice = 0;
					if (usingHair) {
						itemsToChooseFrom = getAvailableSprites(HatObjects);
					} else {
						itemsToChooseFrom = getAvailableSprites(HairObjects);
					}
					rendererColor = priorHeadColor;
				}
				break;
			// Two ahead: from the last item this lands on the other list's second item, or back on
			// the own list's first item when the other list holds only one.
			case 2:
				currentChoice = currentItemChosen + 1;
				if (currentChoice >= itemsToChooseFrom.Count) {
					currentChoice = 0;
					if (usingHair) {
						itemsToChooseFrom = getAvailableSprites(HatObjects);
					} else {
						itemsToChooseFrom = getAvailableSprites(HairObjects);
					}
					currentChoice++;
					if (currentChoice >= itemsToChooseFrom.Count) {
						currentChoice = 0;
						if (usingHair) {
							itemsToChooseFrom = getAvailableSprites(HairObjects);
						} else {
							itemsToChooseFrom = getAvailableSprites(HatObjects);
						}
					} else {
						rendererColor = priorHeadColor;
					}
				} else {
					currentChoice++;
					if (currentChoice >= itemsToChooseFrom.Count) {
						currentChoice = 0;
						if (usingHair) {
							itemsToChooseFrom = getAvailableSprites(HatObjects);
						} else {
							itemsToChooseFrom = getAvailableSprites(HairObjects);
						}
						rendererColor = priorHeadColor;
					}
				}
				break;
			// Two behind, mirroring slot 2: from index 0 the other list's second-to-last item, or
			// the own list's last when the other list has fewer than two items; from index 1 the
			// other list's last item.
			case 4:
				currentChoice = currentItemChosen - 1;
				if (currentChoice < 0) {
					if (usingHair) {
						itemsToChooseFrom = getAvailableSprites(HatObjects);
					} else {
						itemsToChooseFrom = getAvailableSprites(HairObjects);
					}
					currentChoice = itemsToChooseFrom.Count - 2;
					if (currentChoice < 0) {
						if (usingHair) {
							itemsToChooseFrom = getAvailableSprites(HairObjects);
						} else {
							itemsToChooseFrom = getAvailableSprites(HatObjects);
						}
						currentChoice = itemsToChooseFrom.Count - 1;
					} else {
						rendererColor = priorHeadColor;
					}
				} else {
					currentChoice--;
					if (currentChoice < 0) {
						if (usingHair) {
							itemsToChooseFrom = getAvailableSprites(HatObjects);
						} else {
							itemsToChooseFrom = getAvailableSprites(HairObjects);
						}
						currentChoice = itemsToChooseFrom.Count - 1;
						rendererColor = priorHeadColor;
					}
				}
				break;
			case 5:
				currentChoice = currentItemChosen - 1;
				if (currentChoice < 0) {
					if (usingHair) {
						itemsToChooseFrom = getAvailableSprites(HatObjects);
					} else {
						itemsToChooseFrom = getAvailableSprites(HairObjects);
					}
					currentChoice = itemsToChooseFrom.Count - 1;
					rendererColor = priorHeadColor;
				}
				break;
			}
			spinRenderer.sprite = itemsToChooseFrom[currentChoice];
			// Costume sprites are tinted white, and every slot keeps its current alpha.
			if (spinRenderer.sprite.name.Contains("(Cos)")) {
				rendererColor = Color.white;
			}
			rendererColor.a = spinRenderer.color.a;
			spinRenderer.color = rendererColor;
			spinRenderer.sortingOrder = currentRenderer.sortingOrder;
		}
	}

	#endregion

	#region Setup Customisations XML

	/// <summary>
	/// Commits the front carousel item to the selected part, records each part's sprite name and
	/// colour, and writes groups, costumes and current values to the file. Costume tops store the
	/// matching costume's sleeve colour instead of the sprite's white tint.
	/// </summary>
	private void setCurrentValuesXML() {
		if (customisationCollection.CurrentValues == null) {
			customisationCollection.CurrentValues = new CurrentCustomisation();
		}
		if (currentlySelectedItem != null) {
			currentlySelectedItem.GetComponent<SpriteRenderer>().sprite = SpinningItems[0].GetComponent<SpriteRenderer>().sprite;
			currentlySelectedItem.GetComponent<SpriteRenderer>().color = SpinningItems[0].GetComponent<SpriteRenderer>().color;
		}
		foreach (Transform child in CurrentStudent.transform) {
			SpriteRenderer studentRenderer = child.gameObject.GetComponent<SpriteRenderer>();
			string itemName = studentRenderer.sprite.name;
			Color itemColor = studentRenderer.color;
			switch (child.name) {
				case "Skin":
					customisationCollection.CurrentValues.NameOfSkinItem = itemName;
					customisationCollection.CurrentValues.ColorOfSkinItem = itemColor;
					break;
				case "Head":
					customisationCollection.CurrentValues.NameOfHeadItem = itemName;
					customisationCollection.CurrentValues.ColorOfHeadItem = itemColor;
					break;
				case "Top":
					customisationCollection.CurrentValues.NameOfTopItem = itemName;
					customisationCollection.CurrentValues.ColorOfTopItem = itemName.Contains("(Cos)") ? getCostumeSleeveColour(itemName) : itemColor;
					break;
				case "Bottom":
					customisationCollection.CurrentValues.NameOfBottomItem = itemName;
					customisationCollection.CurrentValues.ColorOfBottomItems = itemColor;
					break;
			}
		}
		// With a costume head, any Glasses text is removed from the stored skin item name.
		if (customisationCollection.CurrentValues.NameOfHeadItem.Contains("(Cos)")) {
			customisationCollection.CurrentValues.NameOfSkinItem = customisationCollection.CurrentValues.NameOfSkinItem.Replace("Glasses", string.Empty);
		}
		customisationCollection.HairGroup = new CustomisationGroup(HairObjects.ToArray(), HairColors);									
		customisationCollection.ClothesGroup = new ClothesCustomisationGroup(HatObjects.ToArray(), TopObjects.ToArray(), BottomObjects.ToArray(), ClothesColors.ToArray());									
		// Costumes are stored one entry per inspector costume in the same order, which
		// unlockCostumeItemsFromXML relies on when reading them back by position.
		customisationCollection.Costumes = new UnlockableCostume[Costumes.Length];
		for (int i = 0; i < customisationCollection.Costumes.Length; i++) {
			customisationCollection.Costumes[i] = new UnlockableCostume(Costumes[i]);
		}
		customisationCollection.Save();
	}

	/// <summary>
	/// Finds the costume whose top sprite has this exact name; returns black when none matches.
	/// </summary>
	private Color getCostumeSleeveColour(string costumeTopName) {
		for (int i = 0; i < Costumes.Length; i++) {
			if (Costumes[i].TopPartSprite != null && Costumes[i].TopPartSprite.name == costumeTopName) {
				return Costumes[i].SleeveColor;
			}
		}
		return Color.black;
	}

	/// <summary>
	/// Looks up each saved sprite name among the unlocked sprites of its list and stores the found
	/// index through ref; a name that is not found leaves that index unchanged. Saved colours are
	/// applied either way.
	/// </summary>
	private void loadCurrentValuesXML() {
		Sprite newItem = null;
		foreach (Transform child in CurrentStudent.transform) {
			SpriteRenderer studentRenderer = child.GetComponent<SpriteRenderer>();
			switch (child.name) {
				case "Skin":
					newItem = getSpriteByName(getAvailableSprites(SkinObjects), customisationCollection.CurrentValues.NameOfSkinItem, ref currentSkinChosen);
					studentRenderer.color = customisationCollection.CurrentValues.ColorOfSkinItem;
					break;
				case "Head":
					// Hair is searched first; a head name not found among unlocked hair is looked
					// up among hats, and priorHeadColor comes from the palette of the list not in
					// use.
					newItem = getSpriteByName(getAvailableSprites(HairObjects), customisationCollection.CurrentValues.NameOfHeadItem, ref currentHeadChosen);
					if (newItem == null) {
						usingHair = false;
						newItem = getSpriteByName(getAvailableSprites(HatObjects), customisationCollection.CurrentValues.NameOfHeadItem, ref currentHeadChosen);
						priorHeadColor = getRandomUnlockedColor(HairColors);
					} else {
						usingHair = true;
						priorHeadColor = getRandomUnlockedColor(ClothesColors);
					} 
					studentRenderer.color = customisationCollection.CurrentValues.ColorOfHeadItem;
					break;
				case "Top":
					newItem = getSpriteByName(getAvailableSprites(TopObjects), customisationCollection.CurrentValues.NameOfTopItem, ref currentTopChosen);
					studentRenderer.color = customisationCollection.CurrentValues.ColorOfTopItem;
					// Top becomes the selected part, which setupCustomisationXML expects after
					// this call.
					currentlySelectedItem = child.gameObject;
					break;
				case "Bottom":
					newItem = getSpriteByName(getAvailableSprites(BottomObjects), customisationCollection.CurrentValues.NameOfBottomItem, ref currentBottomChosen);
					studentRenderer.color = customisationCollection.CurrentValues.ColorOfBottomItems;
					break;
			}
			if (newItem != null) {
				studentRenderer.sprite = newItem;
			}
		}
	}

	/// <summary>
	/// Copies unlock flags by position; entries beyond the shorter of the two lists are left as
	/// they are.
	/// </summary>
	private void unlockItemsFromXML(ref List<CustomisationItemInspector> itemsInScene, CustomisationItem[] itemsInXML) {
		for (int i = 0; i < itemsInXML.Length; i++) {
			if (i < itemsInScene.Count) {
				itemsInScene[i].Unlocked = itemsInXML[i].Unlocked;
			}
		}
	}

	/// <summary>
	/// Same positional copy for costumes; a null or empty saved array leaves the inspector flags as
	/// set.
	/// </summary>
	private void unlockCostumeItemsFromXML(ref UnlockableCostumeInspector[] costumesInScene, UnlockableCostume[] costumesInXML) {
		if (costumesInXML != null && costumesInXML.Length > 0) {
			for (int i = 0; i < costumesInXML.Length; i++) {
				if (i < costumesInScene.Length) {
					costumesInScene[i].Unlocked = costumesInXML[i].Unlocked;
				}
			}
		}
	}

	/// <summary>
	/// Appends each unlocked costume's head, top and bottom sprites as unlocked items, skipping
	/// parts with no sprite. Called once, from setupCustomisationXML, after the costume flags are
	/// loaded.
	/// </summary>
	private void addCostumesToItems() {
		for (int i = 0; i < Costumes.Length; i++) {
			if (Costumes[i].Unlocked) {
				if (Costumes[i].HeadPartSprite != null) {
					HatObjects.Add(new CustomisationItemInspector(Costumes[i].HeadPartSprite, string.Empty, true));
				}
				if (Costumes[i].TopPartSprite != null) {
					TopObjects.Add(new CustomisationItemInspector(Costumes[i].TopPartSprite, string.Empty, true));
				}
				if (Costumes[i].BottomPartSprite != null) {
					BottomObjects.Add(new CustomisationItemInspector(Costumes[i].BottomPartSprite, string.Empty, true));
				}
			}
		}
	}

	/// <summary>
	/// Returns the first sprite with an exactly equal name and sets currentNo to its index;
	/// otherwise returns null and leaves currentNo unchanged.
	/// </summary>
	private Sprite getSpriteByName(List<Sprite> itemsToCheck, string name, ref int currentNo) {
		for (int i = 0; i < itemsToCheck.Count; i++) {
			if (itemsToCheck[i].name == name) {
				currentNo = i;
				return itemsToCheck[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Called from the YES button of the confirm popup.
	/// </summary>
	private void saveCustomisationXML() {
		setCurrentValuesXML();
		customisationCollection.Save();
	}

	#endregion

	#region Update Input

	// Update is called once per frame
	void Update () {
		// The swipe animation advances even while input is disabled, so a swipe in progress always
		// completes.
		if ((currentSwipeState != SwipeState.NotSwiped)) {
			updateSwipe();
		}
		if (!AllowInput) {
			return;
		}
		// Input is read only when no swipe is running and the popup is closed.
		if ((currentSwipeState == SwipeState.NotSwiped) && (!showConfirmPopup)) {
			if (skipNextInput) {
				skipNextInput = false;
			} else {
				updateInput();
			}
		}
	}

	/// <summary>
	/// A press stores the screen position; on release, short horizontal travel is a tap and longer
	/// travel a swipe in the drag's direction. Releases over the picker or the two buttons are left
	/// to OnGUI.
	/// </summary>
	private void updateInput() {
		if (Input.GetMouseButtonDown(0)) {
			mouseStartPosition = Input.mousePosition;
		} else if (Input.GetMouseButtonUp(0)) {
			// GUI rects are in development-screen units, so the mouse is scaled to match before
			// testing them.
			Vector2 scaledMousePosition = Utility.GetScaledMousePosition();
			if (!topGUIRect.Contains(scaledMousePosition) && !finishButtonRect.Contains(scaledMousePosition) && !randomiseButtonRect.Contains(scaledMousePosition)) {
				if (Mathf.Abs(Input.mousePosition.x - mouseStartPosition.x) < clickDistance) {
					// z is the camera's distance to the z = 0 plane, giving the world point on
					// that plane.
					Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
					// A 0.01-unit cast returns every collider under the point, not only the
					// topmost.
					RaycastHit2D[] hit = Physics2D.RaycastAll(mousePosition, Vector2.up, 0.01f);
					for (int i = 0; i < hit.Length; i++) {
						if ((hit[i].collider != null) && (hit[i].collider.tag == "CustomiseItem")) {
							// A student part becomes the selected part; tapping the last carousel
							// slot acts as a right swipe and slot 1 as a left swipe, stepping to
							// the previous or next item.
							if (!SpinningItems.Contains(hit[i].collider.gameObject)) {
								SetSelectedItem(hit[i].collider.gameObject);
								break;
							} else if (SpinningItems[SpinningItems.Count - 1] == hit[i].collider.gameObject) {
								SetItemSwipe(SwipeState.SwipedRight);
								break;
							} else if (SpinningItems[1] == hit[i].collider.gameObject) {
								SetItemSwipe(SwipeState.SwipedLeft);
								break;
							}
						}
					}
				} else if (Input.mousePosition.x > mouseStartPosition.x) {
					SetItemSwipe(SwipeState.SwipedRight);
				} else if (Input.mousePosition.x < mouseStartPosition.x) {
					SetItemSwipe(SwipeState.SwipedLeft);
				}
			}
		}
	}
	#endregion
	#region Movement Code
	/// <summary>
	/// Advances the carousel one step: right (direction 1) selects the previous item, left (-1) the
	/// next, wrapping round the list. Each object is sent to the position and scale of the slot at
	/// i + direction, the hidden back slot gets the item it will show after moving, fades start and
	/// the list is rotated so index 0 is again the front object.
	/// </summary>
	private void moveItems() {
		int swipeDirection = 0, tempPos;
		if (currentSwipeState == SwipeState.SwipedRight) {
			swipeDirection = 1;
			currentItemChosen--;
			if (currentItemChosen < 0) {
				// For the head, stepping before the first item crosses into the other hair or hat
				// list: lists and palette switch, and the head's colour and priorHeadColor swap so
				// each list keeps its own colour.
				if (currentlySelectedItem.name == "Head") {
					if (usingHair) {
						setItemsToChooseFrom(HatObjects);
						setColorsToChooseFrom(ClothesColors);
					} else {
						setItemsToChooseFrom(HairObjects);
						setColorsToChooseFrom(HairColors);
					}
					usingHair = !usingHair;
					Color tempColor = currentlySelectedItem.GetComponent<SpriteRenderer>().color;
					currentlySelectedItem.GetComponent<SpriteRenderer>().color = priorHeadColor;
					if (currentlySelectedItem.GetComponent<SpriteRenderer>().sprite.name.Contains("(Cos)")) {
						currentlySelectedItem.GetComponent<SpriteRenderer>().color = new Color(1f, 1f,1f, priorHeadColor.a);
					}
					priorHeadColor = tempColor;
				}
				currentItemChosen = itemsToChooseFrom.Count - 1;
			}
		} else if (currentSwipeState == SwipeState.SwipedLeft) {
			swipeDirection = -1;
			currentItemChosen++;
			if (currentItemChosen >= itemsToChooseFrom.Count) {
				// Mirror of the right-swipe crossing, for stepping past the last item.
				if (currentlySelectedItem.name == "Head") {
					if (usingHair) {
						setItemsToChooseFrom(HatObjects);
						setColorsToChooseFrom(ClothesColors);
					} else {
						setItemsToChooseFrom(HairObjects);
						setColorsToChooseFrom(HairColors);
					}
					Color tempColor = currentlySelectedItem.GetComponent<SpriteRenderer>().color;
					currentlySelectedItem.GetComponent<SpriteRenderer>().color = priorHeadColor;
					priorHeadColor = tempColor;
					if (currentlySelectedItem.GetComponent<SpriteRenderer>().sprite.name.Contains("(Cos)")) {
						currentlySelectedItem.GetComponent<SpriteRenderer>().color = new Color(1f, 1f,1f, priorHeadColor.a);
					}
					usingHair = !usingHair;
				}
				currentItemChosen = 0;
			}
		}
		MovingCustomisationItem movingItem;
		SpriteRenderer itemRenderer;
		// Targets wrap, so with direction 1 the last object moves to slot 0 and with -1 slot 0
		// moves to the last slot.
		for (int i = 0; i < SpinningItems.Count; i++) {
			itemRenderer = SpinningItems[i].GetComponent<SpriteRenderer>();
			movingItem = SpinningItems[i].GetComponent<MovingCustomisationItem>();
			tempPos = i + swipeDirection;
			if (tempPos >= SpinningItems.Count) {
				tempPos = 0;
			} else if (tempPos < 0) {
				tempPos = SpinningItems.Count - 1;
			}
			movingItem.TargetPosition = SpinningItems[tempPos].transform.position;
			movingItem.TargetScale = SpinningItems[tempPos].transform.localScale;
		}

		tempPos = 0;
		List<Sprite> hairSprites = getAvailableSprites(HairObjects);
		List<Sprite> hatSprites = getAvailableSprites(HatObjects);
		// The back object ends up two steps from the new current item, in slot 2 after a left
		// swipe or slot 4 after a right one, so it needs the sprite two steps away.
		if (currentlySelectedItem.name == "Head") {
			Color selectedColour = currentlySelectedItem.GetComponent<SpriteRenderer>().color;
			if (currentlySelectedItem.GetComponent<SpriteRenderer>().sprite.name.Contains("(Cos)")) {
				float alphaLess = selectedColour.a;
				selectedColour = usingHair ? randomHairColor : randomHatColor;
				selectedColour.a = alphaLess;
			}	
			tempPos = currentItemChosen;
			bool usingHairLoop = usingHair;
			// Walks backItemPosition - 1 steps across the joined hair and hat lists, switching
			// list whenever an end is passed, so it tracks which list the target item belongs to.
			for (int j = 0; j < backItemPosition - 1; j++) {
				tempPos -= swipeDirection * 1;
				if (usingHairLoop) {
					if (tempPos >= hairSprites.Count) {
						tempPos = 0;
						usingHairLoop = !usingHairLoop;
					} else if (tempPos < 0) {
						tempPos = hatSprites.Count - 1;
						usingHairLoop = !usingHairLoop;
					}
				} else {			
					if (tempPos >= hatSprites.Count) {
						tempPos = 0;
						usingHairLoop = !usingHairLoop;
					} else if (tempPos < 0) {
						tempPos = hairSprites.Count - 1;
						usingHairLoop = !usingHairLoop;
					}
				}
			}
			itemRenderer = SpinningItems[backItemPosition].GetComponent<SpriteRenderer>();
			Color tempColor;
			// Items from the list in use take the head's colour, items from the other list
			// priorHeadColor, and costumes white.
			if (usingHair) {
				tempColor = usingHairLoop ? selectedColour : priorHeadColor;
			} else {
				tempColor = usingHairLoop ? priorHeadColor : selectedColour;
			}
			itemRenderer.sprite = usingHairLoop ? hairSprites[tempPos] : hatSprites[tempPos];
			if (itemRenderer.sprite.name.Contains("(Cos)")) {
				tempColor = Color.white;
			}
			tempColor.a = itemRenderer.color.a;
			itemRenderer.color = tempColor;
		} else {
			// Example with 5 items and new index 0 after a left swipe (direction -1): tempPos = 0
			// + 2 = 2, so the back object shows item 2 as it moves into slot 2.
			tempPos = currentItemChosen - (swipeDirection * (backItemPosition - 1));
			if (tempPos < 0) {
				tempPos = tempPos + itemsToChooseFrom.Count;
			} else if (tempPos >= itemsToChooseFrom.Count) {
				tempPos = tempPos - itemsToChooseFrom.Count;
			}
			itemRenderer = SpinningItems[backItemPosition].GetComponent<SpriteRenderer>();
			itemRenderer.sprite = itemsToChooseFrom[tempPos];	
			if (itemRenderer.sprite.name.Contains("(Cos)")) {
				itemRenderer.color = new Color(1f, 1f, 1f, itemRenderer.color.a);
			} else {
				Color tempColor = currentlySelectedItem.GetComponent<SpriteRenderer>().color;
				if (currentlySelectedItem.GetComponent<SpriteRenderer>().sprite.name.Contains("(Cos)")) {
					tempColor = randomClothesColor;
				}				
				tempColor.a = itemRenderer.color.a;
				itemRenderer.color = tempColor;
			}
		}
		// For either direction these six calls cover slots 0 to 5 once each;
		// MovingCustomisationItem acts on the fade states and flags.
		SpinningItems[backItemPosition].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FadeLow, true);
		SpinningItems[0].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FadeHigh, false);
		SpinningItems[backItemPosition + swipeDirection].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FadeHigh, true);
		SpinningItems[backItemPosition + swipeDirection*2].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FinishFade, true);
		SpinningItems[backItemPosition - swipeDirection].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FinishFade, false);
		SpinningItems[backItemPosition - swipeDirection*2].GetComponent<MovingCustomisationItem>().StartFade(MovingItemFadeState.FadeLow, false);
		GameObject tempItem;
		// Rotation mirrors the movement: on a left swipe the object at slot 0 moved to the last
		// slot, so it goes to the end of the list; on a right swipe the last object moved to the
		// front.
		if (swipeDirection < 0) {
			tempItem = SpinningItems[0]; 
			SpinningItems.RemoveAt(0);
			SpinningItems.Add(tempItem);
		} else {
			tempItem = SpinningItems[SpinningItems.Count - 1];
			SpinningItems.RemoveAt(SpinningItems.Count - 1);
			SpinningItems.Insert(0, tempItem);
		}
	}

	/// <summary>
	/// Plays the swipe in two phases: fastSwipeLimit seconds with fade factor 0.7, then
	/// slowSwipeLimit seconds with 0.3. Each frame passes deltaTime as a fraction of the phase
	/// length, about 0.048 per frame at 60 fps in the fast phase. After the slow phase every item
	/// is finished and input is unblocked.
	/// </summary>
	private void updateSwipe() {
		swipeTimer += Time.deltaTime;
		float amount;
		float fadeAmount;
		if (useFastSpeed) {
			amount = Time.deltaTime / fastSwipeLimit;
			fadeAmount = 0.7f;
		} else {
			amount = Time.deltaTime / slowSwipeLimit;
			fadeAmount = 0.3f;
		}
		for (int i = 0; i < SpinningItems.Count; i++) {
			SpinningItems[i].GetComponent<MovingCustomisationItem>().UpdateItem(amount, fadeAmount);
		}
		if (useFastSpeed && (swipeTimer >= fastSwipeLimit)) {
			swipeTimer = 0.0f;
			useFastSpeed = false;
		} else if (!useFastSpeed && (swipeTimer >= slowSwipeLimit)) {
			swipeTimer = 0.0f;
			useFastSpeed = true;
			for (int i = 0; i < SpinningItems.Count; i++) {
				SpinningItems[i].GetComponent<MovingCustomisationItem>().Finish();
			}
			currentSwipeState = SwipeState.NotSwiped;
		}
	}

	/// <summary>
	/// Stores the current index in the per-part field before another part is selected.
	/// </summary>
	private void setBackCurrentlyChosen() {
		if (currentlySelectedItem != null) {
			switch (currentlySelectedItem.name) {
			case "Skin":
				currentSkinChosen = currentItemChosen;
				break;
			case "Head":
				currentHeadChosen = currentItemChosen;
				break;
			case "Top":
				currentTopChosen = currentItemChosen;
				break;
			case "Bottom":
				currentBottomChosen = currentItemChosen;
				break;
			}
		}
	}

	/// <summary>
	/// Loads the item list, palette and stored index of the newly selected part; the head uses
	/// whichever of hair or hat was last in use.
	/// </summary>
	private void changeTargetItemsAndColors() {
		if (currentlySelectedItem != null) {
			switch (currentlySelectedItem.name) {
			case "Skin":
				setItemsToChooseFrom(SkinObjects);
				setColorsToChooseFrom(SkinColors);
				currentItemChosen = currentSkinChosen;
				break;
			case "Head":
				if (usingHair) {
					setItemsToChooseFrom(HairObjects);
					setColorsToChooseFrom(HairColors);
				} else {
					setItemsToChooseFrom(HatObjects);
					setColorsToChooseFrom(ClothesColors);
				}
				currentItemChosen = currentHeadChosen;
				break;
			case "Top":
				setItemsToChooseFrom(TopObjects);
				setColorsToChooseFrom(ClothesColors);
				currentItemChosen = currentTopChosen;
				break;
			case "Bottom":
				setItemsToChooseFrom(BottomObjects);
				setColorsToChooseFrom(ClothesColors);
				currentItemChosen = currentBottomChosen;
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Spawns a copy of the sound prefab when sound effects are enabled; the copy is not kept by
	/// this class.
	/// </summary>
	private void createAudioClip(GameObject audioGO) {
		if (Settings.Instance.PlaySoundEffects) {
			GameObject audioClip = (GameObject)Instantiate(audioGO);
		}
	}

	/// <summary>
	/// All rects here are in development-screen units, drawn through the scaling matrix, which is
	/// reset before wardrobeComponent draws.
	/// </summary>
	void OnGUI () {
		// Set the GUI matrix to deal with multiple resolutions
		GUI.skin = myGuiSkin;
		Utility.SetGUIScalingMatrix();
		GUILayout.BeginArea(topGUIRect, string.Empty, "ColourPicker");
		GUILayout.BeginHorizontal();
		// While the popup is open, everything drawn before it is disabled.
		if (showConfirmPopup) {
			GUI.enabled = false;
		}
		// Costume sprites cannot be recoloured, so the picker stays empty while the front item is
		// one.
		if ((currentlySelectedItem != null) && (!SpinningItems[0].GetComponent<SpriteRenderer>().sprite.name.Contains("(Cos)"))) {
			for (int i = 0; i < colorsToChooseFrom.Length; i++) {
				// Splits the palette into two rows; for example 7 colours break at index 4, giving
				// rows of 4 and 3.
				if (i == (colorsToChooseFrom.Length + 1) / 2) {
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
				}
				GUI.color = colorsToChooseFrom[i].ColorForItem;
				if (colorsToChooseFrom[i].Unlocked) {
					if (GUILayout.Button(string.Empty, "ColourSelection")) {
						// Sets the student part at once; SetItemColor then recolours the carousel
						// and copies the front colour back onto the part.
						currentlySelectedItem.GetComponent<SpriteRenderer>().color = colorsToChooseFrom[i].ColorForItem;
						SetItemColor(colorsToChooseFrom[i].ColorForItem);
					}
				} else {
					GUI.color = Color.white;
					if (GUILayout.Button(string.Empty, "ColourLocked")) {
						createAudioClip(LockedAudioClip);
					}
				}
			}
			GUI.color = Color.white;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		if (!AllowInput) {
			GUI.enabled = false;
		}
		// Finish and randomise respond only when no swipe is running.
		if (GUI.Button(finishButtonRect, string.Empty, "FinishButton")) {
			if (currentSwipeState == SwipeState.NotSwiped) {
				showConfirmPopup = true;
				GUI.enabled = false;
			}
		}
		if (GUI.Button(randomiseButtonRect, string.Empty, "RandomButton")) {
			if (currentSwipeState == SwipeState.NotSwiped) {
				createAudioClip(RandomiseAudioClip);
				randomiseStudent();
			}
		}
		// Re-enabled so the popup's own buttons stay clickable.
		GUI.enabled = true;
		if (showConfirmPopup) {
			GUI.BeginGroup(buttonArea);
			GUILayout.BeginArea(new Rect(0f, 0f, buttonArea.width, buttonArea.height));
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			// The message takes two thirds of the area's height and a spacer one thirtieth; the
			// buttons get the rest, each half the width less half of a one-fiftieth gap.
			GUILayout.Label("Are you sure this is how you\n want your student to look?", "ConfirmationWindow", GUILayout.MinHeight(buttonArea.height / 1.5f));
			GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandHeight(false), GUILayout.MaxHeight(buttonArea.height / 30));
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("YES", "ConfirmationButton", GUILayout.MaxWidth(buttonArea.width / 2 - (buttonArea.width / 50) / 2), GUILayout.MinHeight(buttonArea.height - (buttonArea.height / 1.5f) - (buttonArea.height / 30)))) {
				BackgroundAudioSource.FadeMusicOut();
				createAudioClip(FinishAudioClip);
				// Saves, then marks customisation as done; first visits go on to Intro, later ones
				// to TamRoom.
				saveCustomisationXML();
				PlayerPrefs.SetInt("CharacterCustomised", 1);
				PlayerPrefs.Save();
				wardrobeComponent.Finish(chooseSkinColor ? "Intro" : "TamRoom");
				showConfirmPopup = false;
				skipNextInput = true;
			}
			GUILayout.Box(string.Empty, "Invisible", GUILayout.ExpandWidth(false), GUILayout.MaxWidth(buttonArea.width / 50));
			if (GUILayout.Button("NO", "ConfirmationButton", GUILayout.MaxWidth(buttonArea.width / 2 - (buttonArea.width / 50) / 2))) {
				showConfirmPopup = false;
				skipNextInput = true;
			}
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
			GUI.EndGroup();
		}

		// Reset the GUI Matrix after we're done
		GUI.matrix = Matrix4x4.identity;

		// Called after the GUI matrix is reset to identity.
		wardrobeComponent.DrawGUI();
	}
}
