/*
 * Drives the character shop screen and the gift-box unlock animation. SetupScene opens the screen
 * in one of two ways: gift mode resets the box and shows the unlock button, while shop mode marks
 * owned and selected buttons and slides the grid in. UnlockNow spends the current price, advances
 * the PlayerPrefs unlock counter and buys the next entry of GameScene's unlock list. It then
 * starts a chain of LeanTween callbacks: spins, a grow, a shaking squash, an explosion with
 * particles, a flash, and finally UnlockNextBird, which shows the new item and switches GameScene
 * to its shop view. The chain shares boxObject, unlockCount, the two timers and currentShopRarity,
 * so UnlockNow must set them before UnlockRoutine runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ShopScene : ZGameScene
{
	/// <summary>
	/// Set in Awake; UnlockNextBird calls SelectBird through it.
	/// </summary>
	public static ShopScene instance;

	public Color m_colorNotbought;
	public AudioClip m_audioButton;
	public AudioClip m_audioReward;
	public AudioClip m_audioCelebrate;
	public AudioClip m_audioPop;
	public AudioClip m_audioCharge;
	public AudioClip m_audioFall;
	public GameObject m_objectShopContainer;
	public GameObject m_objectButton;

	public GameObject m_objCloseButton;
	public GameObject m_objectButtonUnlock;
	public GameObject m_obj;
	public ParticleSystem m_particleCelebrate;
	public List<ZShopButton> m_listButtons;
	public List<string> m_listOfShopNames = new List<string>();
	public Text m_textPrice;
	public Text m_textButtonPrice;
	public Text m_textRarity;

	public Sprite m_spriteLocked;
	public Sprite m_spriteUnlocked;
	public Sprite m_selected;
	public Sprite m_unlocked;
	public Text m_textName;
	public GameObject m_objectFlash;
	public GameObject m_objectScroll;
	public GameObject m_objectIAPButton;
	public GameObject m_objItem;
	public SBBall m_ballData;

	/// <summary>
	/// Copy of the p_isUnlock flag from the last SetupScene call; Back does nothing unless it is
	/// true.
	/// </summary>
	bool m_isUnlocking;
	/// <summary>
	/// Count of gift unlocks so far, persisted under "currentUnlockedBird"; PlayerPrefs.GetInt
	/// gives 0 when the key is absent, so the first unlock reads entry 1 of m_listToRandomUnlock.
	/// </summary>
	int currentUnlockedBird;

	private void Awake()
	{
		instance = this;	
		currentUnlockedBird = PlayerPrefs.GetInt("currentUnlockedBird");
	}	

	public void Back()
	{
		if(!m_isUnlocking)
			return;
		gameObject.SetActive(false);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);
		GameScene.instance.m_rootUIBestScore.gameObject.SetActive(true);
		GameScene.instance.m_rootMain.gameObject.SetActive(true);
		m_objCloseButton.gameObject.SetActive(false);
		GameScene.instance.m_eState = GAME_STATE.IDLE;
		GameScene.instance.SetupLevel();
	}

	public void UnlockNow()
	{
		ZSingleton<ZObjectMgr>.Instance.ResetAll();

		boxObject = GameScene.instance.m_objectBox;
		GameScene.instance.SpendCoins(GameScene.instance.GetCurrentShopPrice());
		
		//Enable Current Unlock
		currentUnlockedBird = PlayerPrefs.GetInt("currentUnlockedBird");

		// Incremented before use, so m_listToRandomUnlock needs an entry at the new count or the
		// indexing throws.
		currentUnlockedBird ++;

		GameScene.instance.BuyBird(GameScene.instance.m_listToRandomUnlock[currentUnlockedBird]);


		// Saved right after the purchase and before the animation starts, so the new count is
		// already stored while the box is still spinning.
		PlayerPrefs.SetInt("currentUnlockedBird", currentUnlockedBird);

		PlayerPrefs.Save();

		m_objectButtonUnlock.SetActive(false);

		int idx = GameScene.instance.m_listToRandomUnlock[currentUnlockedBird];


		Rarity unlockedBirdRarity = m_objItem.GetComponent<SBBall>().m_listOfBallTypes[idx].BallRarity;

		// Spin count for the box: common gives 13 quarter turns, anything else 14;
		// currentShopRarity later picks 200 or 100 particles in Explode.
		if(unlockedBirdRarity == Rarity.COMMON)
		{
			unlockCount = 13;
			currentShopRarity = 2;
		}
		else
		{
			unlockCount = 14;
			currentShopRarity = 1;
		}

		//Animate
		currentTimer = 0.001f;
		currentTimerUp = 0.0f;
		m_textRarity.text = string.Empty;
		m_textName.text = string.Empty;
			
		UnlockRoutine();
		
	}

	int unlockCount;
	float currentTimer;
	float currentTimerUp;
	int currentShopRarity;
	GameObject boxObject;
	/// <summary>
	/// One quarter turn per call; UnlockRoutineStop re-enters after currentTimer seconds until
	/// unlockCount reaches 0. The check runs before the decrement, so starting at 13 the calls at
	/// 13 down to 5 take 0.12 s and the last four take 0.2 s.
	/// </summary>
	void UnlockRoutine()
	{
		if(unlockCount < 5)
		{
			LeanTween.rotateLocal(boxObject, boxObject.transform.localEulerAngles + new Vector3(0.0f, 90.0f, 0.0f), 0.2f)
		   .setEase(LeanTweenType.easeInOutCubic)
		   .setOnComplete(UnlockRoutineStop);
		}
		else
		{
			LeanTween.rotateLocal(boxObject, boxObject.transform.localEulerAngles + new Vector3(0.0f, 90.0f, 0.0f), 0.12f)
		   .setEase(LeanTweenType.easeInOutCubic)
		   .setOnComplete(UnlockRoutineStop);
		}

		unlockCount -= 1;
		
		//Play SFX		
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioButton);

		// The delay grows by a rising step, so the spin slows: from 0.001 and 0, the first three
		// delays are 0.006, 0.016 and 0.031 s.
		currentTimerUp += 0.005f;
		currentTimer += currentTimerUp;
	}

	void UnlockRoutineStop()
	{
		// After the last turn the box grows by 20 on each axis and the chain moves on; otherwise
		// the next turn is scheduled.
		if(unlockCount <= 0)
		{
			LeanTween.scale(boxObject, boxObject.transform.localScale + new Vector3(20.0f, 20.0f, 20.0f), 0.2f)
		   .setEase(LeanTweenType.easeInOutCubic)
		   .setOnComplete(UnlockRoutineStop2);
		   
		   //Play SFX		
			ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioReward);		
		}
		else
		{
			LeanTween.delayedCall(currentTimer, UnlockRoutine);
		}
	}

	void UnlockRoutineStop2()
	{
		LeanTween.delayedCall(0.15f, UnlockRoutineShake);
	}

	void UnlockRoutineShake()
	{
		//Play SFX		
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioCharge);

		// Squashes the y scale by 50 over 2 s and calls Explode at the end, while the yaw
		// ping-pong below wobbles the box.
		LeanTween.scale(boxObject, boxObject.transform.localScale - new Vector3(0.0f, 50.0f, 0.0f), 2.0f)
		   .setEase(LeanTweenType.easeInOutCubic)
		   .setOnComplete(Explode);

		// The yaw is offset by +10 first, so the ping-pong swings between this angle and the
		// original one.
		boxObject.transform.localEulerAngles += new Vector3(0.0f, 10.0f, 0.0f);

		// SetupScene clears this loop, along with every other tween on the box, with
		// LeanTween.cancel before the next unlock.
		LeanTween.rotate(boxObject, boxObject.transform.localEulerAngles + new Vector3(0.0f, -10.0f, 0.0f), 0.04f)
		   .setLoopPingPong();
	}

	void Explode()
	{
		LeanTween.scale(boxObject, boxObject.transform.localScale + new Vector3(200.0f, 200.0f, 200.0f), 0.2f);
		
		// Clear drops particles left from an earlier burst before the new emission.
		m_particleCelebrate.Clear();
		m_particleCelebrate.gameObject.SetActive(true);
		m_particleCelebrate.Play();



		if(currentShopRarity == 2)
		{
			m_particleCelebrate.Emit(200);
		}
		else if(currentShopRarity == 1)
		{
			m_particleCelebrate.Emit(100);
		}

		LeanTween.delayedCall(0.2f, Explode2);


		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioPop);

		//Stop Charge SFX
		ZSingleton<ZAudioMgr>.Instance.StopSFX(m_audioCharge);
	}

	/// <summary>
	/// Shows the flash and the item model together, then removes the flash after 0.1 s through
	/// DisableFlash.
	/// </summary>
	void Explode2()
	{
		m_objectFlash.gameObject.SetActive(true);
		m_objItem.gameObject.SetActive(true);
		
		LeanTween.delayedCall(0.1f, DisableFlash);
	}

	void DisableFlash()
	{
		UnlockNextBird();

		m_objectFlash.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ends the unlock chain: hides the box, refreshes the button sprites and rarity label through
	/// SelectBird, focuses the button of the bird just bought and switches GameScene to its shop
	/// view.
	/// </summary>
	void UnlockNextBird()
	{	
		boxObject.gameObject.SetActive(false);
		instance.SelectBird();

		Debug.Log("Unlock Next Bird");

		m_listButtons[GameScene.instance.m_listToRandomUnlock[currentUnlockedBird]].m_imageButtonImage.GetComponent<Button>().Select();

		GameScene.instance.ShowShop(true);

		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioCelebrate);
	}

	void UnlockNextBirdRoutine()
	{
		 	GameScene.instance.ResetCoins();
	}



	/// <summary>
	/// Restyles bought entries only; locked buttons keep what SetupScene gave them. The index walks
	/// m_listOfBallTypes, so m_listButtons needs at least as many entries. Ends with ShowItem so
	/// the model and name match the selection.
	/// </summary>
	public void SelectBird()
	{

		int idx = 0;
		foreach(BallType ballType in m_objItem.GetComponent<SBBall>().m_listOfBallTypes)
		{
			if(PlayerPrefs.GetInt("birdbought" + idx) > 0)
			{
				if(idx == GameScene.instance.GetCurrentSelectedBird())
				{
					Debug.Log("Current Shop Item: " + idx);
					m_listButtons[idx].m_imageButtonImage.sprite = m_selected;
					if(ballType.BallRarity == Rarity.RARE)
					{
						m_textRarity.color = Color.yellow;
						m_textRarity.text = "RARE";
					}
					else if(ballType.BallRarity == Rarity.EPIC)
					{
						m_textRarity.color = Color.magenta;
						m_textRarity.text = "EPIC";
					}
					else
					{
						m_textRarity.color = Color.white;
						m_textRarity.text = string.Empty;
					}
					
					
				}
				else
				{
					m_listButtons[idx].m_imageButtonImage.color = m_colorNotbought;
					m_listButtons[idx].m_imageButtonImage.sprite = m_unlocked;
				}
			}
			idx ++;
		}		

		ShowItem();
		
	}

	/// <summary>
	/// Scrolls the grid to the selected button and styles each button by its "birdbought" key. It
	/// then takes the shop branch (true) or the gift-box branch (false). Both branches hide
	/// GameScene's main and best-score roots, which Back restores.
	/// </summary>
	public void SetupScene(bool p_isUnlock = false)
	{				
		int idx = GameScene.instance.GetCurrentSelectedBird();
			
		float ypos = m_listButtons[idx].transform.localPosition.y;
		
		Debug.Log("POS: " + m_listButtons[idx].transform.localPosition);

		// Picks one of four scroll offsets from the button's local y; a button at y 0 falls in the
		// second band and gives scroll y 286.
		if(ypos > 74)
		{
			m_objectScroll.transform.localPosition = new Vector3(-1,0,7);
		}
		else if(ypos > -241)
		{
			m_objectScroll.transform.localPosition = new Vector3(-1,286,7);
		}
		else if(ypos > -556)
		{
			m_objectScroll.transform.localPosition = new Vector3(-1,577,7);
		}
		else
		{
			m_objectScroll.transform.localPosition = new Vector3(-1,805,7);
		}

		m_isUnlocking = p_isUnlock;

		if(!p_isUnlock)
		{
			GameScene.instance.m_textModes.text = "UNLOCK";
			GameScene.instance.m_textModes.color = Color.white;	
		}
		else
		{
			GameScene.instance.m_textModes.text = "SHOP";
			GameScene.instance.m_textModes.color = Color.white;	
		}

		// Undoes the pulsing scale that the gift branch starts on the name, so reopening neither
		// leaves it enlarged nor stacks loops.
		m_textName.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		LeanTween.cancel(m_textName.gameObject);



		m_textButtonPrice.text = string.Empty + GameScene.instance.GetCurrentShopPrice();

		m_objectFlash.gameObject.SetActive(false);
		m_textName.gameObject.SetActive(true);

		//Name
		int selectedIdx = GameScene.instance.GetCurrentSelectedBird();
		m_textName.text = string.Empty + m_objItem.GetComponent<SBBall>().m_listOfBallTypes[selectedIdx].ObjName;


		int i = 0;
		foreach(BallType ballType in m_objItem.GetComponent<SBBall>().m_listOfBallTypes)
		{
			// A key above 0 means owned: the portrait shows and the label hides, and the selected
			// owned entry also sets the rarity text.
			if(PlayerPrefs.GetInt("birdbought" + i) > 0)
			{

				m_listButtons[i].m_textLabel.gameObject.SetActive(false);
				m_listButtons[i].m_imageButtonImage.sprite = m_unlocked;
				m_listButtons[i].m_imageCharacterPortrait.gameObject.SetActive(true);
				if(i == GameScene.instance.GetCurrentSelectedBird())
				{
					m_listButtons[i].m_imageButtonImage.sprite = m_selected;
					//Rarity		
					if(ballType.BallRarity == Rarity.RARE)
					{
						m_textRarity.color = Color.yellow;
						m_textRarity.text = "RARE";
					}
					else if(ballType.BallRarity == Rarity.EPIC)
					{
						m_textRarity.color = Color.magenta;
						m_textRarity.text = "EPIC";
					}
					else
					{
						m_textRarity.color = Color.white;
						m_textRarity.text = string.Empty;
					}
				}
				else
				{
					m_listButtons[i].m_imageButtonImage.color = m_colorNotbought;
				}

			}
			else
			{
				m_listButtons[i].m_textLabel.gameObject.SetActive(true);
				m_listButtons[i].m_imageButtonImage.sprite = m_spriteLocked;
				m_listButtons[i].m_imageButtonImage.color = m_colorNotbought;
				m_listButtons[i].m_imageCharacterPortrait.gameObject.SetActive(false);
			}
			i ++;
		}		

		if(p_isUnlock)
		{
			//Screen
			m_objectButtonUnlock.SetActive(false);
			m_objectButton.gameObject.SetActive(true);

			m_objectShopContainer.SetActive(true);
			Vector3 posTarget = new Vector3(0.0f, -180.0f, 20.0f);
			// The container starts 60 units below where it was and slides to the fixed target in
			// 0.3 s, then ShowItem loads the model.
			m_objectShopContainer.gameObject.transform.localPosition -= new Vector3(0.0f, 60.0f, 0.0f);
			LeanTween.moveLocal(m_objectShopContainer.gameObject, posTarget, 0.3f)
			   .setEase(LeanTweenType.easeOutCubic)
			   .setOnComplete(ShowItem);

			m_objectIAPButton.SetActive(true);

			m_objCloseButton.gameObject.SetActive(true);
		}
		else
		{
			ZSingleton<ZObjectMgr>.Instance.ResetAll();

			m_objItem.gameObject.SetActive(false);
			//Screen
			m_objectButton.SetActive(false);
			m_objectButtonUnlock.SetActive(true);
			m_objectShopContainer.SetActive(false);
			//Animate
			m_textRarity.text = string.Empty;
			m_textName.text = "UNLOCK\nNEW GIFT!";
			m_textName.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			LeanTween.scale(m_textName.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 1.0f)
			   .setLoopPingPong()
			   .setEase(LeanTweenType.easeInOutCubic);

			m_textName.gameObject.SetActive(true);

			m_objectIAPButton.SetActive(false);

			// Resets the box to no rotation and scale 120, the base the unlock chain adds to;
			// without this, earlier spins and squashes would carry over.
			boxObject = GameScene.instance.m_objectBox;
			

			//animate
			LeanTween.cancel(boxObject);
			boxObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			boxObject.transform.localScale = new Vector3(120.0f, 120.0f, 120.0f);

			ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioFall);
		}

		GameScene.instance.m_rootUIBestScore.gameObject.SetActive(false);
		GameScene.instance.m_rootMain.gameObject.SetActive(false);
	}

	/// <summary>
	/// Enables the model for the selected index on SBBall and shows its name; the index must be
	/// valid in m_listOfBallTypes.
	/// </summary>
	public void ShowItem()
	{		
		int idx = GameScene.instance.GetCurrentSelectedBird();

		m_objItem.GetComponent<SBBall>().EnableBall(idx);

		m_textName.text = string.Empty + m_objItem.GetComponent<SBBall>().m_listOfBallTypes[idx].ObjName;

	}

	public override void OnButtonUp(ZButton button) 
	{
		if(button.name == "btn_play")
		{
			
		}
	}


	public override void OnButtonDown(ZButton button) 
	{
		
	}
}
