/*
 * Drives the first-run tutorial as a state machine over TutorialState, advanced only by the game
 * and shop events it subscribes to. The expected order is: open the outfit menu (toJump to
 * outfit), buy an outfit (openTricks), open the tricks menu (tricks), buy a trick (back to
 * toJump), then start, jump, use the trick and win. Each step plays a named animator state and
 * leaves only a short list of buttons clickable, always including menu and restart. Winning
 * restores every button and saves the tutorial flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {
    public static TutorialManager instance;
    /// <summary>
    /// Current step, with its starting value set in the inspector. Each handler acts only when this
    /// equals its own expected step, so events that arrive out of turn are ignored.
    /// </summary>
    public TutorialState tutorialState;
    public GameObject beforePlayGroup;
    public GameObject onStartGroup;
    public GameObject onJumpGroup;
    public GameObject tutorialEndGroup;
    public GameObject worldJumpCursor;

    public Button tricksOpenButton;
    public Button restartButton;
    public Button menuButton;
    public Button outfitBuyButton;
    public Button outfitMenuButton;
    public Button tricksBuyButton;
    public Button inventorySlotButton;
    public Button startButton;
    public Button tricksShopPurchaseButton;

    public Animator anim;

    private void Awake() {
        instance = this;
    }

    private void OnEnable() {
        // Clears every saved PlayerPrefs key each time this component is enabled, including the
        // tutorial flag and the Outfit and CurrentOutfit keys that Outfit reads.
        PlayerPrefs.DeleteAll();

        GameManager.OnStart += OnGameStart;
        GameManager.OnJump += OnJump;
        GameManager.OnWin += OnEnd;
        OutfitMenu.OnMenuOpen += OnOpenOutfitMenu;
        OutfitMenu.OnPurchaseOutfit += OnPurchaseOutfitItem;
        TricksMenu.OnOpen += OnOpenTricksMenu;
        TricksMenu.OnPurchaseTrick += OnPurchaseTrick;

        GameManager.OnSpringStateActivated += ActivateTrick;
    }

    /// <summary>
    /// The events are static, so they must be removed here or the disabled component would keep
    /// receiving them.
    /// </summary>
    private void OnDisable() {
        GameManager.OnStart -= OnGameStart;
        GameManager.OnJump -= OnJump;
        GameManager.OnWin -= OnEnd;
        OutfitMenu.OnMenuOpen -= OnOpenOutfitMenu;
        OutfitMenu.OnPurchaseOutfit -= OnPurchaseOutfitItem;
        TricksMenu.OnOpen -= OnOpenTricksMenu;
        TricksMenu.OnPurchaseTrick -= OnPurchaseTrick;

        GameManager.OnSpringStateActivated -= ActivateTrick;
    }

    /// <summary>
    /// Any outfit purchase counts, whatever the itemID, and it points the player on to the tricks
    /// button.
    /// </summary>
    private void OnPurchaseOutfitItem(int itemID) {
        if(tutorialState == TutorialState.outfit) {
            anim.Play("tricksMenuOpen");
            tutorialState = TutorialState.openTricks;
            var ellements = new List<Button>();
            ellements.Add(menuButton);
            ellements.Add(restartButton);
            ellements.Add(tricksOpenButton);
            SetNonInteractable(ellements);
        }
    }

    /// <summary>
    /// Inside the tricks menu, only the buy, inventory slot and shop purchase buttons stay usable.
    /// </summary>
    private void OnOpenTricksMenu() {
        if(tutorialState == TutorialState.openTricks) {
            anim.Play("tricksMenu");
            tutorialState = TutorialState.tricks;
            var ellements = new List<Button>();
            ellements.Add(menuButton);
            ellements.Add(restartButton);
            ellements.Add(tricksBuyButton);
            ellements.Add(inventorySlotButton);
            ellements.Add(tricksShopPurchaseButton);
            SetNonInteractable(ellements);
        }
    }

    /// <summary>
    /// Closes the menu and shows the pre-play hint with only Start usable. This sets toJump, which
    /// is also the guard in OnOpenOutfitMenu, so reopening the outfit menu from here would enter
    /// the outfit step again.
    /// </summary>
    private void OnPurchaseTrick(int trickID) {
        if(tutorialState == TutorialState.tricks) {
            anim.Play("idle");
            CanvasManager.instance.CloseTricksMenu();
            beforePlayGroup.SetActive(true);
            onStartGroup.SetActive(false);
            onJumpGroup.SetActive(false);
            tutorialEndGroup.SetActive(false);
            tutorialState = TutorialState.toJump;
            var ellements = new List<Button>();
            ellements.Add(menuButton);
            ellements.Add(restartButton);
            ellements.Add(startButton);
            SetNonInteractable(ellements);
        }
    }

    /// <summary>
    /// The first transition; Start leaves the outfit menu button usable for it.
    /// </summary>
    private void OnOpenOutfitMenu() {
        if(tutorialState == TutorialState.toJump) {
            anim.Play("outfitMenu");
            tutorialState = TutorialState.outfit;
            var ellements = new List<Button>();
            ellements.Add(menuButton);
            ellements.Add(restartButton);
            ellements.Add(outfitBuyButton);
            SetNonInteractable(ellements);
        }
    }

    /// <summary>
    /// Entry point: hides every hint group except beforePlayGroup and limits clicks to menu,
    /// restart and the outfit menu.
    /// </summary>
    private void Start() {
        onStartGroup.SetActive(false);
        onJumpGroup.SetActive(false);
        tutorialEndGroup.SetActive(false);
        var ellements = new List<Button>();
        ellements.Add(menuButton);
        ellements.Add(restartButton);
        ellements.Add(outfitMenuButton);
        SetNonInteractable(ellements);
    }

    private void OnGameStart() {
        onStartGroup.SetActive(true);

        beforePlayGroup.SetActive(false);
        onJumpGroup.SetActive(false);
        tutorialEndGroup.SetActive(false);
    }

    /// <summary>
    /// Runs on the spring state during the jump. It ends the slow motion early and unlocks every
    /// active button.
    /// </summary>
    private void ActivateTrick() {
        Debug.Log("321");
        SlowMotion.instnace.StopSlowmotion();
        anim.Play("idle");
        SetInteractable();
    }

    /// <summary>
    /// Shows the jump hint and slows time, leaving the inventory slot as the only extra usable
    /// button.
    /// </summary>
    private void OnJump() {
        onJumpGroup.SetActive(true);

        worldJumpCursor.SetActive(false);
        beforePlayGroup.SetActive(false);
        onStartGroup.SetActive(false);
        tutorialEndGroup.SetActive(false);
        Debug.Log("123");
        SlowMotion.instnace.StopSlowmotion();
        // Starting from timeScale 1, this lowers it to 0.1 over 0.5 real seconds, holds it for 5
        // seconds, then ramps it back.
        SlowMotion.instnace.CreateSlowMotion(0.1f, 0.5f, 5f);
        anim.Play("tricksUse");
        var ellements = new List<Button>();
        ellements.Add(menuButton);
        ellements.Add(restartButton);
        ellements.Add(inventorySlotButton);
        SetNonInteractable(ellements);
    }

    /// <summary>
    /// Enables exactly the listed buttons and disables all others, comparing by reference, so an
    /// empty list disables every button. FindObjectsOfType returns only active objects, so buttons
    /// in hidden panels keep their state until they are shown and this runs again.
    /// </summary>
    void SetNonInteractable(List<Button> exceptions) {
        var all = FindObjectsOfType<Button>();
        foreach(var item in all) {
            bool hasException = false;
            for(int i = 0; i < exceptions.Count; i++) {
                if(item == exceptions[i])
                    hasException = true;
            }
            item.interactable = hasException;
        }
    }

    void SetInteractable() {
        var all = FindObjectsOfType<Button>();
        foreach(var item in all) {
            item.interactable = true;
        }
    }

    private void OnEnd() {
        tutorialEndGroup.SetActive(true);
        beforePlayGroup.SetActive(false);
        onStartGroup.SetActive(false);
        onJumpGroup.SetActive(false);

        SetInteractable();

        // Saved at once, so the flag survives the app closing.
        PlayerPrefs.SetInt("tutorial", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Waits in real seconds, so slow motion does not stretch the delay; a null callback is
    /// skipped.
    /// </summary>
    IEnumerator action(Action action, float delay) {
        yield return new WaitForSecondsRealtime(delay);
        if(action != null)
            action.Invoke();
    }
}
