/*
 * Drives the game's HUD and trick shop as a singleton. It shows start, grab and roll controls, the
 * level pass ad and badges counting affordable locked items. It keeps shop buttons and inventory
 * slots in step with the trick list, and stores unlocks and slot contents in PlayerPrefs. On
 * GameManager.OnLoaded it loads the saved tricks. On GameManager.OnStart it saves them and
 * switches to play controls. Roll input from keys or UI buttons is pushed through two properties
 * into StickmanLimbsController.slc. windowState lets only one of the tricks or outfit menus be
 * open at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened CanvasManager is the one other scripts reach.
	/// </summary>
	public static CanvasManager instance;

	public GameObject gameEndScreen;

	public Button startButton;
	public Button grabButton;

	public TricksMenu tricksMenu;
	public OutfitMenu outfitMenu;

	public Button tricksMenuOpenButton;
	public Button outfitOpenButton;

	public GameObject controllsRoot;
	public GameObject rotateLeftButton;
	public GameObject rotateRightButton;

	public Text outfitShopNotification;
	public Text tricksShopNotification;

	public GameObject outfitShopNotififcationRoot;
	public GameObject tricksShopNotificationRoot;

	public Animator levelPassAdAnim;
	public Button levelPassAdButton;

	int _rollDir;
	bool _rollIsPressed;
	/// <summary>
	/// True while a UI roll button is held. ControllInput then skips keyboard polling, so keys that
	/// are not held cannot reset the direction the button set.
	/// </summary>
	bool rollIsPressedUI;

	/// <summary>
	/// Mirrors every write into slc.rotationDirection when a controller exists: 1 for D, -1 for A,
	/// 0 for none, or the value a UI button passes.
	/// </summary>
	private int rollDir {
		get {
			return _rollDir;
		}
		set {
			_rollDir = value;
			if(StickmanLimbsController.slc) {
				StickmanLimbsController.slc.rotationDirection = _rollDir; 
			}
		}
	}

	/// <summary>
	/// Every write is mirrored into slc.rollIsPressed when a controller exists.
	/// </summary>
	private bool rollIsPresed {
		get {
			return _rollIsPressed;
		}
		set {
			_rollIsPressed = value;
			if(StickmanLimbsController.slc) {
				StickmanLimbsController.slc.rollIsPressed = _rollIsPressed; 
			}
		}
	}


	#region Tricks

	[Header("Tricks")]
	public int selectedShopID;
	public int selectedInventoryID;
	/// <summary>
	/// Number of saved inventory slots. InitializeTricks appends exactly this many entries to
	/// inventoryTricks and SaveTricks writes this many keys.
	/// </summary>
	public int maxInventoryTricks = 4;
	public Trick[] tricks;
	/// <summary>
	/// Appended to, not cleared, in InitializeTricks. Each slot gets its trick, or null when the
	/// saved name matches no trick.
	/// </summary>
	public List<Trick> inventoryTricks;
	public Trick selectedInventoryTrick;
	public Trick selectedShopTrick;
	public List<TrickInventoryButton> inventoryButtons;
	public TrickInventoryButton currentInventoryButton;
	public List<TrickMenuButton> shopButtons;
	public TrickMenuButton currentShopButton;

	#endregion

	public MenuWindowState windowState;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		startButton.gameObject.SetActive(true);

		// The delay runs in unscaled time, so a time scale of zero does not hold back the badge
		// refresh.
		StartCoroutine(run(() => { UpdateShopNotifications(); }, .1f));
		// Sandbox mode never shows the level pass ad.
		if(GameManager.instance.gameType != GameManager.GameType.sandbox) {
			ShowLevelPassAd(true);
		}
	}

	IEnumerator run(System.Action action, float delay) {
		yield return new WaitForSecondsRealtime(delay);
		if(action != null)
			action();
	}

	void Update() {
		ControllInput();
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops a disabled or destroyed manager from
	/// getting GameManager events.
	/// </summary>
	void OnEnable() {
		GameManager.OnLoaded += InitializeTricks;
		GameManager.OnStart += OnStartCallback;
	}
	void OnDisable() {
		GameManager.OnLoaded -= InitializeTricks;
		GameManager.OnStart -= OnStartCallback;
	}

	/// <summary>
	/// Tricks are saved before play begins, and the menu open buttons are hidden so no menu can be
	/// opened mid-run.
	/// </summary>
	void OnStartCallback() {
		ShowLevelPassAd(false);
		SaveTricks();
		CloseTricksMenuOpenButton();
		SetPlayMenu();
	}
		
	void SetPlayMenu() {
		rotateLeftButton.SetActive(true);
		rotateRightButton.SetActive(true);
		startButton.gameObject.SetActive(false);
		grabButton.gameObject.SetActive(true);
	}

	public void SetBeforePlayMenu() {
		startButton.gameObject.SetActive(true);
		grabButton.gameObject.SetActive(false);
	}

	internal void OpenMenuButtons() {
		outfitOpenButton.gameObject.SetActive(true);
		tricksMenuOpenButton.gameObject.SetActive(true);
	}

	public void UnGrab() {
		if(StickmanLimbsController.slc) {
			StickmanLimbsController.slc.UnGrab();
		}
	}

	/// <summary>
	/// Clicking the shown button calls GameManager's ad first and then HideLevelPassAd. That
	/// removes every listener and hides the button, so one click runs the ad once.
	/// </summary>
	public void ShowLevelPassAd(bool show) {
		if(show) {
			levelPassAdButton.gameObject.SetActive(true);
			levelPassAdButton.onClick.AddListener(GameManager.instance.ShowLevelPassAd);
			levelPassAdButton.onClick.AddListener(HideLevelPassAd);
			levelPassAdAnim.enabled = true;
			levelPassAdAnim.Play("passLevelVideoAd");
		} else {
			levelPassAdAnim.enabled = false;
			levelPassAdButton.onClick.RemoveAllListeners();
			levelPassAdButton.gameObject.SetActive(false);
		}
	}

	public void HideLevelPassAd () {
		ShowLevelPassAd(false);
	}

	/// <summary>
	/// Counts items that are still locked and whose cost is no more than current money, then shows
	/// each badge with its count only when it is above zero. Example: with 100 money and tricks
	/// costing 50 (locked), 150 (locked) and 80 (unlocked), the tricks badge reads 1.
	/// </summary>
	public void UpdateShopNotifications() {
		int money = Economy.instance.money;
		int countOutfits = 0;
		int countTricks = 0;
		for (int i = 0; i < Outfit.instance.outfits.Count; i++)
		{
			if(money >= Outfit.instance.outfits[i].cost && !Outfit.instance.outfits[i].unlocked) {
				countOutfits++;
			}
		}
		for (int i = 0; i < tricks.Length; i++)
		{
			if(money >= tricks[i].cost && !tricks[i].unlocked) {
				countTricks++;
			}
		}

		if(countOutfits > 0) {
			outfitShopNotififcationRoot.SetActive(true);
			outfitShopNotification.text = countOutfits.ToString();
		} else {
			outfitShopNotififcationRoot.SetActive(false);
		}

		if(countTricks > 0) {
			tricksShopNotificationRoot.SetActive(true);
			tricksShopNotification.text = countTricks.ToString();
		} else {
			tricksShopNotificationRoot.SetActive(false);
		}
		UpdatePurchasableButtons();
	}

	/// <summary>
	/// Only ever marks buttons as purchasable and never clears that mark. The selected shop button
	/// is skipped so its selection look is kept.
	/// </summary>
	public void UpdatePurchasableButtons() {
		for (int i = 0; i < shopButtons.Count; i++)
		{
			if(Economy.instance.money >= tricks[i].cost && !tricks[i].unlocked && shopButtons[i] != currentShopButton) {
				shopButtons[i].SetPurchaseable();
			}
		}
	}

	internal void CloseTricksMenuOpenButton() {
		outfitOpenButton.gameObject.SetActive(false);
		tricksMenuOpenButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// With tricks open, the state is reset, tricks are closed and the recursive call then sees
	/// none and opens the outfit menu. With outfit already open nothing happens.
	/// </summary>
	public void OpenOutfitMenu() {
		if(windowState == MenuWindowState.none) {
			outfitMenu.gameObject.SetActive(true);
			windowState = MenuWindowState.outfit;
		} else if(windowState == MenuWindowState.tricks) {
			windowState = MenuWindowState.none;
			CloseTricksMenu();
			OpenOutfitMenu();
		}
	}

	/// <summary>
	/// Opening clears every slot highlight and shows the slot clear buttons. If the outfit menu is
	/// open, it is closed and the recursive call opens tricks.
	/// </summary>
	public void OpenTricksMenu() {
		if(windowState == MenuWindowState.none) {
			tricksMenu.gameObject.SetActive(true);
			windowState = MenuWindowState.tricks;
			for (int i = 0; i < inventoryButtons.Count; i++)
			{
				inventoryButtons[i].SetUnselected();
				inventoryButtons[i].EnableClearButton(true);
			}
			UpdateShopNotifications();
		} else if(windowState == MenuWindowState.outfit) {
			windowState = MenuWindowState.none;
			OutfitMenu.instance.CloseMenu();
			OpenTricksMenu();
		}
	}

	/// <summary>
	/// Hides the slot clear buttons and the menu, and sets the state to none so StartLevel and the
	/// other menu work again.
	/// </summary>
	public void CloseTricksMenu() {
		for (int i = 0; i < inventoryButtons.Count; i++)
		{
			inventoryButtons[i].SetUnselected();
			inventoryButtons[i].EnableClearButton(false);
		}
		tricksMenuOpenButton.gameObject.SetActive(true);
		windowState = MenuWindowState.none;
		tricksMenu.gameObject.SetActive(false);
	}

	/// <summary>
	/// Places the selected shop trick into the selected inventory slot. A slot that already holds a
	/// named trick is refused unless the shop item is already selected, and so is having no slot
	/// chosen. Both refusals return before saving. A locked item is bought if money allows, an
	/// unlocked one is just placed and marked selected, and a selected one only refreshes the info.
	/// Every path that gets past the two guards saves, re-sorts and refreshes the buttons.
	/// </summary>
	public void TryUnlockTrick() {
		if(selectedInventoryTrick != null && !string.IsNullOrEmpty(selectedInventoryTrick.trickName) && currentShopButton.itemState != ItemState.selected) {
			Debug.Log("CASE " + selectedInventoryTrick.trickName);
			TricksMenu.instance.ShowMessage("You should delete excisting trick in inventory slot to set a new one!", new Vector2(0f, -265f), 3f, Color.HSVToRGB(0f, 154f / 255f, 189f / 255f));
			return;
		} else if(currentInventoryButton == null) {
			TricksMenu.instance.ShowMessage("You should choose inventory slot to put a trick there!", new Vector2(0f, -265f), 3f, Color.HSVToRGB(0f, 154f / 255f, 189f / 255f));
			return;
		} else if(currentShopButton) {
			if(currentShopButton.itemState == ItemState.locked) {
				if(Economy.instance.money >= selectedShopTrick.cost && currentInventoryButton != null) {
					// AddMoney with the negated cost deducts the price. For example, a cost of 120
					// with 300 money leaves 180.
					Economy.instance.AddMoney(-selectedShopTrick.cost);
					tricks[selectedShopID].unlocked = true;
					// After a purchase the button is left unlocked rather than selected, although
					// the trick is placed in the slot.
					currentShopButton.itemState = ItemState.unlocked;
					TricksMenu.instance.UpdateUnlockButtonInfo(currentShopButton.itemState, selectedShopTrick.cost);
					currentInventoryButton.EnableTrick(selectedShopTrick.trickName, selectedShopTrick.sprite);
					// Re-read through the slot's stored name, so the selection follows what the
					// slot now holds.
					selectedInventoryTrick = tricks[TrickID(currentInventoryButton.trickName)];
					shopButtons[selectedShopID].isInShopMenu = false;
					TricksMenu.instance.RefreshMoney();
					UpdateShopNotifications();
					SoundManager.instnace.PlaySoundOnce("cash-register", 1f, .2f);

					// The event is raised with the shop index only when something is subscribed.
					if(TricksMenu.OnPurchaseTrick != null) {
						TricksMenu.OnPurchaseTrick(selectedShopID);
					}
				}
			}
			else if(currentShopButton.itemState == ItemState.unlocked) {
				if(currentInventoryButton != null) {
					currentShopButton.itemState = ItemState.selected;
					TricksMenu.instance.UpdateUnlockButtonInfo(currentShopButton.itemState, selectedShopTrick.cost);
					currentInventoryButton.EnableTrick(selectedShopTrick.trickName, selectedShopTrick.sprite);
					selectedInventoryTrick = tricks[TrickID(currentInventoryButton.trickName)];
					shopButtons[selectedShopID].isInShopMenu = false;
					SoundManager.instnace.PlaySoundOnce("click", 1f, 1f);
				}
			}
			else if(currentShopButton.itemState == ItemState.selected) {
				TricksMenu.instance.UpdateUnlockButtonInfo(currentShopButton.itemState, selectedShopTrick.cost);
			}
		}
		SaveTricks();
		TricksMenu.instance.SortButtons();
		UpdatePurchasableButtons();
	}

	/// <summary>
	/// Ignored unless the tricks menu is open. Only the chosen slot stays highlighted.
	/// </summary>
	public void SelectInventoryItem(int id) {
		if(windowState != MenuWindowState.tricks) return;
		selectedInventoryID = id;
		currentInventoryButton = inventoryButtons[selectedInventoryID];
		for (int i = 0; i < inventoryButtons.Count; i++)
		{
			inventoryButtons[i].SetUnselected();
		}
		currentInventoryButton.SetSelected();
		// A filled slot makes its trick the selection and shows it in the info panel as selected.
		if(currentInventoryButton && currentInventoryButton.trickName != string.Empty) {
			selectedInventoryTrick = tricks[TrickID(currentInventoryButton.trickName)];
			shopButtons[TrickID(currentInventoryButton.trickName)].isInShopMenu = false;
			for (int j = 0; j < shopButtons.Count; j++)
			{
				if(shopButtons[j].itemState == ItemState.locked) {
					shopButtons[j].itemState = ItemState.locked;
				} else if(shopButtons[j].itemState == ItemState.unlocked) {
					shopButtons[j].itemState = ItemState.unlocked;
				}
			}
		} else {
			for (int i = 0; i < shopButtons.Count; i++)
			{
				if(shopButtons[i].itemState == ItemState.locked) {
					shopButtons[i].itemState = ItemState.locked;
				} else if(shopButtons[i].itemState == ItemState.unlocked) {
					shopButtons[i].itemState = ItemState.unlocked;
				}
			}
			// A blank placeholder with an empty name lets TryUnlockTrick's first guard pass, so a
			// shop trick can be put into this empty slot.
			selectedInventoryTrick = new Trick() { unlocked = false, trickName = string.Empty, trickDescription = string.Empty, cost = 0 } ;
		}

		if(TricksMenu.instance) {
			if(currentInventoryButton && currentInventoryButton.trickName != string.Empty) {
				TricksMenu.instance.UpdateTrickInfo(selectedInventoryTrick.trickName, selectedInventoryTrick.trickDescription, selectedInventoryTrick.sprite);
				TricksMenu.instance.UpdateUnlockButtonInfo(ItemState.selected, selectedInventoryTrick.cost);
			}
			if(selectedInventoryTrick != null) {
				Debug.Log("selected inventory trick");
			}
			if(currentInventoryButton != null) {
				Debug.Log("current inventory button");
			}
			if(currentInventoryButton.trickName != string.Empty) {
				Debug.Log("current inventort button trick name");
			}
			if(selectedInventoryTrick != null && currentInventoryButton != null && currentInventoryButton.trickName != string.Empty) {
				Debug.Log(TrickID(selectedInventoryTrick.trickName));
			}
		}
		TricksMenu.instance.SortButtons();
		UpdatePurchasableButtons();
	}

	/// <summary>
	/// The trick is looked up through the button's slotID, while later purchases use selectedShopID
	/// to index tricks.
	/// </summary>
	public void SelectShopItem(int id) {
		selectedShopID = id;
		currentShopButton = shopButtons[selectedShopID];
		for (int i = 0; i < shopButtons.Count; i++)
		{
			if(shopButtons[i].itemState == ItemState.locked) {
				shopButtons[i].itemState = ItemState.locked;
			} else if(shopButtons[i].itemState == ItemState.unlocked) {
				shopButtons[i].itemState = ItemState.unlocked;
			}
		}
		currentShopButton.SetSelected();
		selectedShopTrick = tricks[currentShopButton.slotID];
		if(selectedShopTrick.unlocked) {
			TricksMenu.instance.UpdateTrickInfo(selectedShopTrick.trickName, selectedShopTrick.trickDescription, selectedShopTrick.sprite);
			TricksMenu.instance.UpdateUnlockButtonInfo(currentShopButton.itemState, selectedShopTrick.cost);
		}
		else {
			TricksMenu.instance.UpdateTrickInfo(selectedShopTrick.trickName, selectedShopTrick.trickDescription, selectedShopTrick.sprite);
			TricksMenu.instance.UpdateUnlockButtonInfo(currentShopButton.itemState, selectedShopTrick.cost);
		}
		UpdatePurchasableButtons();
	}

	/// <summary>
	/// Unlock flags are loaded only for indices that have a shop button. A missing key reads 0,
	/// which means locked. Example: if "InventoryTrick2" holds the name of tricks[5], then
	/// inventoryTricks[2] is tricks[5], shopButtons[5] becomes selected and inventoryButtons[2]
	/// shows tricks[5].sprite.
	/// </summary>
	internal void InitializeTricks() {
		for (int i = 0; i < tricks.Length; i++)
		{
			if(i < shopButtons.Count) {
				tricks[i].unlocked = PlayerPrefs.GetInt("UnlockedTrick" + i, 0) == 1 ? true : false;
				shopButtons[i].itemState = tricks[i].unlocked ? ItemState.unlocked : ItemState.locked;
			}
		}
		for (int i = 0; i < maxInventoryTricks; i++)
		{
			// TrickID returns -1 for a name that matches no trick, and that slot is stored as
			// null.
			int id = TrickID(PlayerPrefs.GetString("InventoryTrick" + i, string.Empty));
			if(id >= 0)
				inventoryTricks.Add(tricks[id]);
			else 
				inventoryTricks.Add(null);
		}

		for (int i = 0; i < inventoryTricks.Count; i++)
		{
			// The bound compares the slot index with the shop button count, not the trick's own
			// index.
			if(inventoryTricks[i] != null && inventoryTricks[i].trickName != string.Empty && i < shopButtons.Count) {
				shopButtons[TrickID(inventoryTricks[i].trickName)].itemState = ItemState.selected;
				shopButtons[TrickID(inventoryTricks[i].trickName)].isInShopMenu = false;
				inventoryButtons[i].EnableTrick(inventoryTricks[i].trickName, tricks[TrickID(inventoryTricks[i].trickName)].sprite);
			}
		}
	}

	/// <summary>
	/// Slot names come from inventoryButtons, not inventoryTricks. A slot with no button or no name
	/// is saved as an empty string. PlayerPrefs.Save writes everything to disk.
	/// </summary>
	internal void SaveTricks() {
		for (int i = 0; i < tricks.Length; i++)
		{
			PlayerPrefs.SetInt("UnlockedTrick" + i, tricks[i].unlocked ? 1 : 0);
		}
		for (int i = 0; i < maxInventoryTricks; i++)
		{
			if(i < inventoryButtons.Count && inventoryButtons[i].trickName != string.Empty) {
				PlayerPrefs.SetString("InventoryTrick" + i, inventoryButtons[i].trickName);
			} else {
				PlayerPrefs.SetString("InventoryTrick" + i, string.Empty);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Linear search that returns the first trick whose name matches exactly, or -1 when there is
	/// none.
	/// </summary>
	public int TrickID(string _name) {
		for (int i = 0; i < tricks.Length; i++)
		{
			if(_name == tricks[i].trickName)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// A level can start only while no menu window is open.
	/// </summary>
	public void StartLevel() {
		if(windowState == MenuWindowState.none)
			GameManager.instance.StartLevel();
	}

	public void GotoMenu() {
		SceneManager.LoadScene("menu");
	}

	/// <summary>
	/// Time scale captured by Pause so Unpause can restore it.
	/// </summary>
	float lastTimeScale;

	public void Pause() {
		lastTimeScale = Time.timeScale;
		Time.timeScale = 0f;
	} 

	public void Unpause() {
		// A stored zero falls back to 1. Example: Pause at 1 stores 1, a second Pause stores 0,
		// and Unpause then restores 1 instead of staying frozen.
		Time.timeScale = lastTimeScale == 0f ? 1f : lastTimeScale;
	}

	public void RestartLevel() {
		GameManager.instance.RestartLevel();
	}

	/// <summary>
	/// The flag goes straight to SetActive, so passing false hides the controls and true shows
	/// them.
	/// </summary>
	public void HideControlls(bool show) {
		controllsRoot.SetActive(show);
	}

	public void ShowGameEndScreen() {
		gameEndScreen.SetActive(true);
	}

	public enum MenuWindowState {
		none,
		tricks,
		outfit
	}

	/// <summary>
	/// Runs every frame from Update. When both keys are held, the A check runs second, so the
	/// direction ends as -1.
	/// </summary>
	void ControllInput() {
		if(!rollIsPressedUI) {
			if(Input.GetKey(KeyCode.D)) {
				rollIsPresed = true;
				rollDir = 1;
			}
			if(Input.GetKey(KeyCode.A)) {
				rollIsPresed = true;
				rollDir = -1;
			}
			if(Input.GetKey(KeyCode.A) == false && Input.GetKey(KeyCode.D) == false) {
				rollIsPresed = false;
				rollDir = 0;
			}
		}
	}

	/// <summary>
	/// Same as ReleaseRoll: clears the roll and hands control back to the keyboard. The direction
	/// argument is not read.
	/// </summary>
	public void MouseExitRoll(int rollDirection) {
		rollIsPresed = false;
		rollDir = 0;
		rollIsPressedUI = false;
	}

	public void ReleaseRoll(int rollDirection) {
		rollIsPresed = false;
		rollDir = 0;
		rollIsPressedUI = false;
	}

	/// <summary>
	/// Takes the direction from the UI button and blocks keyboard polling until MouseExitRoll or
	/// ReleaseRoll.
	/// </summary>
	public void MouseEnterRoll(int rollDirection) {
		rollIsPresed = true;
		rollDir = rollDirection;
		rollIsPressedUI = true;
	}
}
