/*
 * Drives the shop screen through taps and engine time and checks the outcome in saved PlayerPrefs,
 * counts of played clips, button sprites and which scene objects are shown. The static helpers
 * wrap the lookups the assertions share, so each test only sets up saved progress, taps and
 * compares. Clip counts are cumulative from the start of a test, so every count includes sounds
 * from earlier steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Host;

public class ShopTests : SceneTest
{
	/// <summary>
	/// Expression-bodied, so each access reads the current singleton and picks up the instance
	/// created by the test's own StartHoleGame call.
	/// </summary>
	static ShopScene Shop => ShopScene.instance;
	static GameScene Game => GameScene.instance;

	/// <summary>
	/// Counts every clip played so far with this name, not just since the last step.
	/// </summary>
	static int Count (string p_clip) {
		return Played().Count(c => c.name == p_clip);
	}

	/// <summary>
	/// The result is compared with "selected", "unlocked" or "spriteLocked" to read a bird's shop
	/// state.
	/// </summary>
	static string Sprite (int p_bird) {
		return Find<ZShopButton>("ShopScene/Bird" + p_bird).m_imageButtonImage.sprite.name;
	}

	/// <summary>
	/// All three must hold: the locked sprite, a visible label and a hidden portrait.
	/// </summary>
	static bool Locked (int p_bird) {
		return Sprite(p_bird) == "spriteLocked" && Shown("ShopScene/Bird" + p_bird + "/Label") && !Shown("ShopScene/Bird" + p_bird + "/Portrait");
	}

	static string Text (string p_name) {
		return Find<Text>("ShopScene/" + p_name).text;
	}

	static bool RootsShown () {
		return Shown("GameScene/UIBestScore") && Shown("GameScene/Main");
	}

	static void Unlock () {
		// Runs the engine for 10 after the tap so the unlock sequence finishes before anything is
		// asserted.
		Tap("ShopScene/objectButtonUnlock");
		EngineHost.Run(10);
	}

	[Fact]
	public void UnlockRevealsTheNextBirdAndOpensTheShop () {
		// Starting from 250 coins, the unlock costs 100, which leaves the 150 checked after the
		// first unlock.
		StartHoleGame();
		Game.AddCoins(250);
		Tap("HomeScene/btn_shop");
		// This tap shows the unlock view, not the list: the container and the game roots are
		// hidden.
		Tap("ShopScene/objectButton");
		Assert.Equal("UNLOCK\nNEW GIFT!", Text("textName"));
		Assert.Equal(new Vector3(120, 120, 120), Game.m_objectBox.transform.localScale);
		Assert.True(Shown("ShopScene/objectButtonUnlock"));
		Assert.False(Shown("ShopScene/objectShopContainer") || Shown("GameScene/UIBestScore") || Shown("GameScene/Main"));
		Assert.Equal(1, Count("fall"));

		Unlock();

		Assert.Equal(150, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("birdbought2"));
		Assert.Equal((13, 1, 1, 1), (Count("button"), Count("reward"), Count("charge"), Count("pop")));
		Assert.Equal(new Vector3(340, 290, 340), Game.m_objectBox.transform.localScale);
		Assert.Equal(200, Find<ParticleSystem>("ShopScene/Celebrate").particleCount);
		Assert.False(Shown("GameScene/Box") || Shown("ShopScene/objectFlash"));
		Assert.True(Shown("ShopScene/Item/Beach") && !Shown("ShopScene/Item/Classic"));
		Assert.Equal("Beach", Text("textName"));
		Assert.Equal(("selected", "unlocked"), (Sprite(2), Sprite(0)));
		// Birds 1 and 3 stay locked, so only bird 2 was bought.
		Assert.True(Locked(1) && Locked(3));
		Assert.Same(Find("ShopScene/Bird2/Image"), EventSystem.current.currentSelectedGameObject);
		Assert.True(Shown("ShopScene/objectShopContainer") && Shown("ShopScene/objCloseButton"));
		Assert.Equal(1, Count("celebrate"));

		// A second tap brings the box back, and the next unlock buys bird 1 (Lava).
		Tap("ShopScene/objectButton");
		Assert.True(Shown("GameScene/Box"));
		Unlock();
		Assert.True(Shown("ShopScene/Item/Lava") && PlayerPrefs.GetInt("birdbought1") == 1);
	}

	[Fact]
	public void SavedProgressUnlocksARareBirdWithFourteenTurnsAndFewerParticles () {
		// Saved state has birds 0 and 2 owned, with 130 coins, enough for exactly one 100-coin
		// unlock.
		PlayerPrefs.SetInt("coins", 130);
		PlayerPrefs.SetInt("birdbought0", 1);
		PlayerPrefs.SetInt("birdbought2", 1);
		PlayerPrefs.SetInt("currentBird", 2);
		PlayerPrefs.SetInt("currentUnlockedBird", 1);
		StartHoleGame();
		Tap("HomeScene/btn_shop");
		Assert.Equal(("Beach", "selected"), (Text("textName"), Sprite(2)));
		Tap("ShopScene/objectButton");

		Unlock();

		// One more button clip and half the particles of the first test, as the test name ties to
		// the rare bird.
		Assert.Equal(14, Count("button"));
		Assert.Equal(100, Find<ParticleSystem>("ShopScene/Celebrate").particleCount);
		// 130 - 100 leaves 30, and currentUnlockedBird moves from 1 to 2.
		Assert.Equal((30, 1, 1, 2), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("birdbought1"), PlayerPrefs.GetInt("currentBird"), PlayerPrefs.GetInt("currentUnlockedBird")));
		Assert.True(Shown("ShopScene/Item/Lava"));
		Assert.Equal(("Lava", "RARE", Color.yellow), (Text("textName"), Text("textRarity"), Find<Text>("ShopScene/textRarity").color));
		Assert.Equal(("selected", "unlocked", "unlocked"), (Sprite(1), Sprite(0), Sprite(2)));
		Assert.True(Locked(3));
		Game.ResetCoins();
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void HomeOpensTheShopListAndBackLeavesOnlyFromIt () {
		StartHoleGame();
		Tap("HomeScene/btn_shop");
		// Runs half of one unit of engine time so the shop finishes opening before its state is
		// read.
		EngineHost.Run(0.5f);

		Assert.True(Shown("ShopScene") && Shown("GameScene") && !RootsShown());
		Assert.Equal("selected", Sprite(0));
		Assert.True(Shown("ShopScene/Bird0/Portrait") && !Shown("ShopScene/Bird0/Label"));
		Assert.True(Locked(1) && Locked(2) && Locked(3));
		Assert.Equal(("100", "Classic", ""), (Text("textButtonPrice"), Text("textName"), Text("textRarity")));
		Assert.True(Shown("ShopScene/objCloseButton") && !Shown("ShopScene/objectButtonUnlock"));

		// Buying bird 3 directly, then selecting, moves "selected" from bird 0 to bird 3.
		Game.BuyBird(3);
		Shop.SelectBird();
		Assert.Equal(("selected", "unlocked"), (Sprite(3), Sprite(0)));
		Assert.Equal(("Galaxy", "EPIC", Color.magenta), (Text("textName"), Text("textRarity"), Find<Text>("ShopScene/textRarity").color));
		Assert.True(Shown("ShopScene/Item/Galaxy") && !Shown("ShopScene/Item/Classic"));

		// With the game in DIE, Back closes the shop, restores the roots, resets the state to IDLE
		// and counts one attempt.
		Game.m_eState = GAME_STATE.DIE;
		Shop.Back();
		Assert.False(Shown("ShopScene"));
		Assert.True(RootsShown());
		Assert.Equal((GAME_STATE.IDLE, 1), (Game.m_eState, PlayerPrefs.GetInt("attempts")));

		// After ShowShop(false), Back leaves the shop open and counts no further attempt.
		Game.ShowShop(false);
		Shop.Back();
		Assert.True(Shown("ShopScene"));
		Assert.False(RootsShown());
		Assert.Equal(1, PlayerPrefs.GetInt("attempts"));
	}
}
