using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One outfit slot in the shop: it toggles its lock mask and forwards clicks to OutfitMenu with the
/// slot index.
/// </summary>
public class OutfitButton : MonoBehaviour
{
	public int prize;
	public Text kitNameText;
	public GameObject lockMask;
	public Image image;

	public Color lockedColor;
	public Color unlockedColor;

	public void SetUnlocked()
	{
		lockMask.SetActive(false);
	}

	/// <summary>
	/// Same visible result as SetUnlocked; the selection frame is moved by OutfitMenu.
	/// </summary>
	public void SetSelected()
	{
		lockMask.SetActive(false);	
	}

	public void SetBlocked()
	{
		lockMask.SetActive(true);		
	}

	public void HandleClick(int slotID)
	{
		OutfitMenu.instance.HandleShopClick(slotID);
	}

}
