/*
 * Checks the trick and outfit shops in level mode through clicks. Purchases show up in Economy's
 * coin balance, slot contents in PlayerPrefs, and what is displayed in Screen and in sprite names.
 * Some tests reload the scene with Engine.Start, or go back through the menus, to confirm that
 * purchases survive a scene change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Harness
{
    /// <summary>
    /// The static GetLimb turns the name into the key that the instance GetLimb takes, and the
    /// head's sprite name then shows which outfit is worn.
    /// </summary>
    static string OutfitSprite(OutfitTarget target) { return target.GetLimb(OutfitTarget.GetLimb("HEAD")).GetComponent<SpriteRenderer>().sprite.name; }

    // A trick bought into a slot is paid, shown in the slot and kept in the next scene.
    [Fact]
    public void TrickIsBoughtIntoASlotAndKept()
    {
        Start("LevelMode0", "tutorial=1", "money=250");
        Play("wait 0.2");
        Assert.Contains("text HUD/Controls/Tricks/Notification/Count: 2", Screen());
        // A slot is chosen first, then the trick, then Buy.
        string output = Play("click Tricks", "click Slot1", "click Trick0", "click TricksMenu/Buy");
        Assert.Contains("sound: cash-register", output);
        // Trick0 costs 100: the balance drops from 250 to 150.
        Assert.Equal(150, Economy.instance.money);
        Assert.Contains("image HUD/Controls/Slot1/Icon: superman", Screen());
        // Once a trick is owned, its button reads Equip instead of a price.
        Assert.Contains("text HUD/Controls/TricksMenu/Buy/Cost: Equip", Screen());
        // Leaves through the main menu and reloads level 0 to show that the slot was kept.
        Play("click TricksMenu/Close", "click Menu", "click LevelMode", "click LevelModeMenu/Level0", "wait 0.2");
        Assert.Contains("image HUD/Controls/Slot1/Icon: superman", Screen());
        Assert.DoesNotContain("Tricks/Notification", Screen());
    }

    // The slot rules: no slot chosen, a taken slot, a cleared slot, too few coins, equipping an owned trick.
    [Fact]
    public void TrickShopSlotRules()
    {
        // Trick0 is already owned and saved in slot 0, with 150 coins.
        Start("LevelMode0", "tutorial=1", "money=150", "UnlockedTrick0=1");
        PlayerPrefs.SetString("InventoryTrick0", "Superman");
        Engine.Start("LevelMode0");
        Play("click Tricks", "click Trick1", "click TricksMenu/Buy");
        Assert.Contains("Message(Clone)/Text: You should choose inventory slot to put a trick there!", Screen());
        Play("click Slot0", "click Trick1", "click TricksMenu/Buy");
        Assert.Contains("Message(Clone)/Text: You should delete excisting trick in inventory slot to set a new one!", Screen());
        // Slot 1 is empty, but Trick1 is not bought and the coins stay at 150.
        Play("click Slot1", "click Trick1", "click TricksMenu/Buy");
        Assert.Equal(150, Economy.instance.money);
        Assert.Contains("sound: remove", Play("click Slot0/Clear"));
        Assert.Contains("image HUD/Controls/Slot0/Icon: empty-slot", Screen());
        // Equipping the owned Trick0 into slot 2 is free and is saved under InventoryTrick2.
        Play("click Slot2", "click Trick0", "click TricksMenu/Buy", "click TricksMenu/Close");
        Assert.Equal("Superman", PlayerPrefs.GetString("InventoryTrick2"));
        Assert.Equal(150, Economy.instance.money);
    }

    // An outfit bought with coins is worn before and after the jump, and kept; too few coins buy nothing.
    [Fact]
    public void OutfitIsBoughtAndWorn()
    {
        Start("LevelMode0", "tutorial=1", "money=100");
        // Outfit2 is out of reach with 100 coins, so nothing is charged.
        Play("click Outfit", "click Outfit2");
        Assert.Equal(100, Economy.instance.money);
        // Outfit1 costs 50 and is put on at once.
        Play("click Outfit1");
        Assert.Equal(50, Economy.instance.money);
        Assert.Equal("ninja-head", OutfitSprite(Outfit.instance.target));
        Play("click OutfitMenu/Close");
        Jump(14, 4);
        // After the jump, the stickman wears the same head.
        Assert.Equal("ninja-head", OutfitSprite(StickmanLimbsController.slc.GetComponent<OutfitTarget>()));
        Engine.Start("LevelMode0");
        Assert.Equal("ninja-head", OutfitSprite(Outfit.instance.target));
        // Selecting the owned Outfit1 again charges nothing and makes it current once more.
        Play("click Outfit", "click Outfit0", "click Outfit1");
        Assert.Equal(50, Economy.instance.money);
        Assert.Equal("Ninja", Outfit.instance.currentOutfit.kitName);
    }
}
