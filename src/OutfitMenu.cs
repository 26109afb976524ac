using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outfit shop panel. On enable it refreshes the buttons, the money label and the selection frame,
/// then raises OnMenuOpen. A click either equips an owned outfit or buys and equips an affordable
/// one, and ownership is kept in PlayerPrefs "Outfit"+index and Outfit.instance. The selected index
/// is stored in "CurrentOutfit".
/// </summary>
public class OutfitMenu : MonoBehaviour {

	public static OutfitMenu instance;
	public static System.Action OnMenuOpen;

	public OutfitButton[] outfitButtons;
	public int outfitID;

	public Text coinsText;

	public RectTransform selectFrame;

	public static System.Action<int> OnPurchaseOutfit;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		RefreshOutfitMenu();
		RefreshMoney();
		if (OnMenuOpen != null)
			OnMenuOpen();
	}

	public void RefreshMoney()
	{
		coinsText.text = Economy.instance.money.ToString() + " $";
	}

	public void CloseMenu()
	{
		CanvasManager.instance.windowState = CanvasManager.MenuWindowState.none;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// It only removes lock masks and never re-adds them; outfitButtons must not be longer than
	/// Outfit.instance.outfits. The stored CurrentOutfit index, 0 by default, must be a valid
	/// button index.
	/// </summary>
	public void RefreshOutfitMenu()
	{
		for (int i =0; i < outfitButtons.Length; i++)
		{
			if (Outfit.instance.outfits[i].unlocked)
				outfitButtons[i].SetUnlocked();

		}
		outfitButtons[PlayerPrefs.GetInt("CurrentOutfit", 0)].SetSelected();
		selectFrame.position = outfitButtons[PlayerPrefs.GetInt("CurrentOutfit", 0)].GetComponent<RectTransform>().position;
	}

	/// <summary>
	/// Handles the shop click.
	/// </summary>
	/// <param name="buttonID">Index of the clicked outfit button.</param>
	public void HandleShopClick(int buttonID)
	{
		// Stored 1 means owned, so the click just re-equips it.
		if (PlayerPrefs.GetInt("Outfit" + buttonID, 0) == 1)
		{
			outfitButtons[buttonID].SetSelected();
			outfitID = buttonID;
			PlayerPrefs.SetInt("CurrentOutfit", outfitID);
			OnOutfitSelected();
			SoundManager.instnace.PlaySoundOnce("click", 1, 1);
		}
		else if (PlayerPrefs.GetInt("Outfit" + buttonID, 0) == 0 && Economy.instance.money >= outfitButtons[buttonID].prize)
		{
			Economy.instance.AddMoney(-outfitButtons[buttonID].prize);
			// Marked unlocked before UpdateShopNotifications so the notifications see the new
			// ownership.
			Outfit.instance.outfits[buttonID].unlocked = true;
			CanvasManager.instance.UpdateShopNotifications();
			PlayerPrefs.SetInt("Outfit" + buttonID, 1);
			outfitID = buttonID;
			outfitButtons[buttonID].SetUnlocked();
			PlayerPrefs.SetInt("CurrentOutfit", outfitID);
			OnOutfitSelected();
			RefreshMoney();
			SoundManager.instnace.PlaySoundOnce("cash-register", 1, 0.2f);
			if (OutfitMenu.OnPurchaseOutfit != null)
				OutfitMenu.OnPurchaseOutfit(outfitID);
		}
	}

	/// <summary>
	/// Uses the outfitID field, so it must be set before this is called.
	/// </summary>
	internal void OnOutfitSelected()
	{
		selectFrame.position = outfitButtons[outfitID].GetComponent<RectTransform>().position;
		Outfit.instance.EquipOutfit(Outfit.instance.outfits[outfitID].kitName);
	}
}
