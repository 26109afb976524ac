using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trick shop panel. When enabled it caches CanvasManager, lays out the visible shop buttons in a
/// grid, shows the money and raises OnOpen; disabling it raises OnClose. It also fills the detail
/// area for the chosen trick and sets the text and colour of the unlock button by state. It spawns
/// short-lived floating messages, and buying goes through CanvasManager.TryUnlockTrick.
/// </summary>
public class TricksMenu : MonoBehaviour {

	public static TricksMenu instance;

	public Image trickIconImage;
	public Text trickNameText;
	public Text trickDescriptionText;
	public Image trickUnlockImage;
	public Color unlockButtonColor;
	public Color unlockedButtonColor;    
	public Text trickCostText;

	public static System.Action OnOpen;
	public static System.Action OnClose;
	public static System.Action<int> OnPurchaseTrick;

	public Sprite transperentSprite;

	public Text coinsText;

	public int rowLength = 3;

	public Vector2 offsetXY;
	public Vector2 buttonSizeXY;

	CanvasManager canvas;

	[Header("Messages")]
	public Transform messagePrefab;


	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// canvas must be set before SortButtons, which reads it.
	/// </summary>
	void OnEnable()
	{
		canvas = CanvasManager.instance;
		SortButtons();
		RefreshMoney();

		if (OnOpen!=null)
			OnOpen();
	}
    void OnDisable()
    {
		if (OnClose!=null)
		OnClose();
    }

	public void RefreshMoney()
	{
		coinsText.text = Economy.instance.money.ToString() + " $";
	}

	/// <summary>
	/// Closes the menu before saving the trick setup through CanvasManager.
	/// </summary>
	public void CloseMenu()
	{
		CanvasManager.instance.CloseTricksMenu();
		CanvasManager.instance.SaveTricks();
	}

	/// <summary>
	/// A null sprite is replaced with transperentSprite so the icon shows nothing rather than an
	/// empty image.
	/// </summary>
	public void UpdateTrickInfo(string _name, string _description, Sprite _sprite)
	{
		if (_sprite==null)
		{
			_sprite = transperentSprite;
		}
		trickIconImage.gameObject.SetActive(true);
		trickNameText.gameObject.SetActive(true);
		trickDescriptionText.gameObject.SetActive(true);
		trickIconImage.sprite = _sprite;
		trickNameText.text = _name;
		trickDescriptionText.text = _description;
	}

	/// <summary>
	/// The animator speed is 1/messageLifetime; for example, a lifetime of 2 gives speed 0.5, and
	/// the object is destroyed after 3 seconds. The extra second lets the animation finish first.
	/// The prefab needs an Animator and a child Text and Image.
	/// </summary>
	public void ShowMessage(string message, Vector2 position, float messageLifetime, Color messageColor)
	{
		Transform messeage = Instantiate(messagePrefab, Vector3.zero, Quaternion.identity);
		messeage.SetParent(CanvasManager.instance.controllsRoot.transform);
		messeage.localPosition = position;
		messeage.GetComponent<Animator>().SetFloat("speed", 1/messageLifetime);
		messeage.GetComponentInChildren<Text>().text = message;
		messeage.GetComponentInChildren<Image>().color = messageColor;

		Destroy(messeage.gameObject, messageLifetime + 1);
	}

	/// <summary>
	/// Only buttons with isInShopMenu take a grid cell, so hidden ones leave no gaps. Cell index
	/// ind gives column ind % rowLength and row ind / rowLength, and positions run right and down
	/// from the parent's origin. For example, with rowLength 3 and ind 4: column 1, row 1, x =
	/// offset.x*2 + size.x*1.5, y = -(offset.y*2 + size.y*1.5).
	/// </summary>
	public void SortButtons()
	{
		int ind = 0;
		for (int i = 0; i < canvas.shopButtons.Count; i++)
		{
			if (canvas.shopButtons[i].isInShopMenu)
			{
				canvas.shopButtons[i].SetInvisible(false);
				int posX = ind % rowLength;
				int posY = ind / rowLength;
				RectTransform rect = canvas.shopButtons[i].GetComponent<RectTransform>();
				rect.localPosition = new Vector2(offsetXY.x *(posX+1) + buttonSizeXY.x * (posX +0.5f), -offsetXY.y *(posY+1) - buttonSizeXY.y  *(posY+0.5f));
				ind++;
			}
			else
			{
				canvas.shopButtons[i].SetInvisible(true);
			}
		}
	}

	/// <summary>
	/// Locked shows the price, unlocked shows "Equip" and selected shows "Selected".
	/// </summary>
	public void UpdateUnlockButtonInfo(ItemState state, int cost)
	{
		switch(state)
		{
			case ItemState.locked:
				trickUnlockImage.color = unlockButtonColor;
				trickCostText.text = cost + "$";
			break;
			case ItemState.unlocked:
				trickUnlockImage.color = unlockedButtonColor;
				trickCostText.text = "Equip";
			break;
			case ItemState.selected:
				trickUnlockImage.color = unlockedButtonColor;
				trickCostText.text = "Selected";
			break;
		}
	}
    
	public void TryUnlockTrick()
	{
		CanvasManager.instance.TryUnlockTrick();
	}

	internal void SetCost(int cost)
	{    
		trickCostText.text = cost + "$";
		trickUnlockImage.color = unlockButtonColor;           
	}

	internal void SetMenuUnlocked()
	{
		trickCostText.text = "Unlocked";
		trickUnlockImage.color = unlockedButtonColor;
	} 

	internal void SetMenuSelected()
	{
		trickCostText.text = "Selected";
		trickUnlockImage.color = unlockedButtonColor;
	}
}
