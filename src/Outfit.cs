/*
 * Defines purchasable outfit kits as sets of per-limb sprite overlays and applies them to an
 * OutfitTarget. Start marks kits unlocked from PlayerPrefs, and InitializeOutfit reads the saved
 * kit index and equips that kit by name. Equipping always resets every overlay limb first. It then
 * applies each item's sprite, color and local transform, and can hide the parent limb's own
 * sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OutfitKit {
    public string kitName;
    public int cost;
    public bool unlocked;
    public List<OutfitItem> outfitItems;
}

[Serializable]
public class OutfitItem {
    /// <summary>
    /// Index into OutfitTarget.limbs; because it is a short, it selects the GetLimb overload that
    /// returns a Transform.
    /// </summary>
    public short LIMB;
    public Sprite sprite;    
    public bool hideBaseLimb;
    public Vector3 offset;
    public Vector3 scale;
    public Quaternion rotation;
    public Color color = new Color(1, 1, 1, 1);
}

public class Outfit : MonoBehaviour {
    public static Outfit instance;

    public OutfitTarget target;

    public List<OutfitKit> outfits;
    public int currentOutfitID;

    [HideInInspector]
    public OutfitKit currentOutfit;

    private void OnEnable() {
    }

    private void Awake() {
        instance = this;
    }

    private void Start() {
        InitializeOutfitInfo();
    }

    internal void InitializeOutfitInfo() {
        for(int i = 0; i < outfits.Count; i++) {
            // There is one key per kit index, so Outfit2 set to 1 unlocks the third kit. This loop
            // only sets unlocked and never clears it.
            if(PlayerPrefs.GetInt("Outfit" + i, 0) == 1) {
                outfits[i].unlocked = true;
            }
        }
    }

    public void InitializeOutfit() {
        // A missing key gives kit 0; an index outside outfits makes the next lookup throw.
        currentOutfitID = PlayerPrefs.GetInt("CurrentOutfit", 0);
        currentOutfit = outfits[currentOutfitID];
        EquipOutfit(currentOutfit.kitName);
    }

    public void EquipOutfit(string outfitName) {
        // An unknown name leaves _id at 0, so the first kit is equipped; with duplicate names the
        // first match wins.
        int _id = 0;
        for(int i = 0; i < outfits.Count; i++) {
            if(outfits[i].kitName == outfitName) {
                _id = i;
                break;
            }
        }
        ClearAllOutfit();
        currentOutfitID = _id;
        currentOutfit = outfits[_id];
        for(int i = 0; i < currentOutfit.outfitItems.Count; i++) {
            var limb = target.GetLimb(currentOutfit.outfitItems[i].LIMB);
            limb.GetComponent<SpriteRenderer>().enabled = true;
            limb.GetComponent<SpriteRenderer>().sprite = currentOutfit.outfitItems[i].sprite;
            limb.GetComponent<SpriteRenderer>().color = currentOutfit.outfitItems[i].color;
            limb.localPosition = currentOutfit.outfitItems[i].offset;
            limb.localRotation = currentOutfit.outfitItems[i].rotation;
            limb.localScale = currentOutfit.outfitItems[i].scale;
            // The overlay's parent holds the base limb sprite, which is hidden when the item
            // covers it.
            if(currentOutfit.outfitItems[i].hideBaseLimb)
                limb.parent.GetComponent<SpriteRenderer>().enabled = false;
            else
                limb.parent.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void ClearAllOutfit() {
        // The count comes from StickmanLimbsController.LIMBS, so target.limbs needs at least that
        // many entries. The int index picks the GameObject overload.
        for(int i = 0; i < StickmanLimbsController.LIMBS.Count; i++) {
            var limb = target.GetLimb(i).transform;
            limb.GetComponent<SpriteRenderer>().sprite = null;
            limb.GetComponent<SpriteRenderer>().enabled = false;
            limb.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            limb.parent.GetComponent<SpriteRenderer>().enabled = true;
            limb.localPosition = new Vector3(0, 0, 0f);
            limb.localRotation = Quaternion.Euler(0, 0, 0);
            limb.localScale = Vector3.one;        
        }
    }
}
