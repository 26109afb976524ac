using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inventory slot holding an equipped trick. Before play, a click selects the slot through
/// CanvasManager; during play it fires the trick on the stickman. Clear returns the slot's trick to
/// the shop list and empties the slot. The visual methods only change the icon, text and colours,
/// and an empty trickName marks an empty slot.
/// </summary>
public class TrickInventoryButton : MonoBehaviour {

	public int slotID;

	public string trickName;

	[Header("Graphics")]
	public Image iconImage;

	public Image selectImage;

	public Text trickNameText;

	public Sprite defaultSprite;  

	public Image clearSlotImage;

	[Header("Selection colors")]
	public Color selectedColor;
	public Color unselectedColor;

	public Color normalColor;
	public Color deactivatedColor;

	void Awake()
	{
	}

	public void Deactivate()
	{
		iconImage.enabled = false;
		trickNameText.enabled = false;
		clearSlotImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Unlike Deactivate, this leaves the clear-slot button as it was.
	/// </summary>
	public void Activate()
	{	
		iconImage.enabled = true;
		trickNameText.enabled = true;
	}

	public void EnableClearButton(bool activate)
	{
		clearSlotImage.gameObject.SetActive(activate);
	}

	public void EnableTrick(string _trickName, Sprite icon)
	{
		trickName = _trickName;
		Activate();
		iconImage.sprite = icon;
	}

	public void SetDeactivated()
	{
		iconImage.color = deactivatedColor;
		iconImage.sprite = defaultSprite;
	}

	public void SetSelected()
	{
		selectImage.color = selectedColor;
	}

	public void SetUnselected()
	{
		selectImage.color = unselectedColor;
	}

	/// <summary>
	/// Clear passes string.Empty, which marks the slot as empty for HandleClick.
	/// </summary>
	public void SetClear(string _trickName)
	{
		iconImage.sprite = defaultSprite;
		trickNameText.text = _trickName;
		trickName = _trickName;
	}

	public void SetActive(Sprite image, string _trickName)
	{
		iconImage.color = normalColor;
		trickNameText.text = _trickName;
		iconImage.sprite = image;
	}

	/// <summary>
	/// If the slot's trick has a shop index (TrickID &gt;= 0) and is unlocked or selected in the
	/// shop, it is marked unlocked and put back in the shop menu. A missing trick keeps targetState
	/// locked, which skips that step. The slot is then emptied and reselected, and SortButtons runs
	/// last so the returned button is laid out.
	/// </summary>
	public void Clear()
	{
		ItemState targetState = ItemState.locked;
		if (CanvasManager.instance.TrickID(CanvasManager.instance.inventoryButtons[slotID].trickName) >= 0)
			targetState = CanvasManager.instance.shopButtons[CanvasManager.instance.TrickID(CanvasManager.instance.inventoryButtons[slotID].trickName)].itemState;
		
		if (targetState == ItemState.selected || targetState == ItemState.unlocked)
		{
			CanvasManager.instance.shopButtons[CanvasManager.instance.TrickID(trickName)].itemState = ItemState.unlocked;
			CanvasManager.instance.shopButtons[CanvasManager.instance.TrickID(trickName)].isInShopMenu = true;
		}
		CanvasManager.instance.inventoryButtons[slotID].SetClear(string.Empty);
		// Also empties the name on the current selection object, if there is one.
		if (CanvasManager.instance.selectedInventoryTrick!=null)
			CanvasManager.instance.selectedInventoryTrick.trickName = string.Empty;
		CanvasManager.instance.SelectInventoryItem(slotID);
		TricksMenu.instance.SortButtons();
		SoundManager.instnace.PlaySoundOnce("remove", 1, 1);
	}

	/// <summary>
	/// In the ended state a click does nothing.
	/// </summary>
	public void HandleClick()
	{
		if (GameManager.instance.gameState == GameState.beforeStart)
		{
			Debug.Log("Select");
	       CanvasManager.instance.SelectInventoryItem(slotID);
		}
		else if(GameManager.instance.gameState == GameState.playing)
		{
			// Needs both a live stickman controller and a non-empty slot; OnSpringStateActivated
			// is raised only after the trick has been activated.
			if (StickmanLimbsController.slc)
			if (trickName != string.Empty)
			{
				StickmanLimbsController.slc.ActivateSpringState(trickName, false);
				if (GameManager.OnSpringStateActivated != null)
					GameManager.OnSpringStateActivated();
			}
		}
	}
}
