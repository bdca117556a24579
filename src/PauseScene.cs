/*
 * Pause screen: Awake stores the instance in a static field, and releasing the play button returns
 * to the game scene.
 */
using UnityEngine;

public class PauseScene : ZGameScene {
	/* PUBLIC */
	public static PauseScene instance;
	
	/* MONOBEHAVIOUR FUNCTIONS */
	void Awake () {
		instance = this;
	}
	
	/* LISTENERS */
	public override void OnButtonUp (ZButton button) {
		
		if(button.name == "btn_play") {
			ZGameMgr.instance.ShowScene("GameScene");
		}
	}
	
	public override void OnButtonDown (ZButton button) {
	}
}
