using UnityEngine;

public class HomeScene : ZGameScene {
    
    /* PUBLIC */
	public static HomeScene instance;

    /* MONOBEHAVIOUR FUNCTIONS */
    void Awake () {
        instance = this;
    }

    /* LISTENERS */
    public override void OnButtonUp (ZButton button) {
        
        if(button.name == "btn_play") {
			ZGameMgr.instance.ShowScene("GameScene");
			// A new run starts in the hole game; the battery game sets itself up when it starts.
			if(GameScene.instance)
				GameScene.instance.SetupLevel();
        }
        else if(button.name == "btn_shop") {
            GameScene.instance.ShowShop(true);
        }
    }

    public override void OnButtonDown (ZButton button) {

    }
}
