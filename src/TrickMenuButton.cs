using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop button for one trick. Setting itemState recolours its frame: locked uses lockedColor,
/// unlocked uses normalColor, and a click selects the slot through CanvasManager. isInShopMenu
/// decides whether TricksMenu lays it out or hides it.
/// </summary>
public class TrickMenuButton : MonoBehaviour {

	ItemState m_itemState;

	[SerializeField] private Button button;

	[SerializeField] private Image icon;

	public Image selectImage;

	public Color normalColor;
	public Color lockedColor;
	public Color selectedColor;
	/// <summary>
	/// Default is an opaque grey given as RGBA components in 0–1.
	/// </summary>
	public Color purchasAbleColor = new Vector4(0.59607846f, 0.63529414f, 0.654902f, 1);

	public int slotID;

	public bool isInShopMenu = true;

	public ItemState itemState
	{
		get
		{
			return m_itemState;
		}
		set
		{
			m_itemState = value;
			UpdateButtonState();
		}
	}

	/// <summary>
	/// Any state other than unlocked or selected, including locked, takes the locked colour.
	/// </summary>
	internal void UpdateButtonState()
	{
		switch (itemState)
		{
			case ItemState.unlocked:
				SetStateUnlocked();
			break;

			case ItemState.selected:
				SetStateSelected();
			break;

			default:
				SetStateLocked();
			break;
		}
	}

	public void SetPurchaseable()
	{
		selectImage.color = purchasAbleColor;
	}

	internal void SetStateSelected()
	{
	}

	internal void SetStateLocked()
	{
		selectImage.color = lockedColor;
	}

	internal void SetStateUnlocked()
	{
		selectImage.color = normalColor;

	}

	public void SetSelected()
	{
		selectImage.color = selectedColor;
	}

	public void SetUnselected()
	{
		selectImage.color = normalColor ;
	}

	public void HandleClick()
	{
		CanvasManager.instance.SelectShopItem(slotID);
	}

	/// <summary>
	/// Hides the icon and the frame image together; SortButtons calls this for buttons not in the
	/// shop menu.
	/// </summary>
	public void SetInvisible(bool invisible)
	{
		if (invisible)
		{
			icon.enabled = false;
			selectImage.enabled = false;
		}
		else
		{
			icon.enabled = true;
			selectImage.enabled = true;
		}
	}
}
