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
        }
        else if(button.name == "btn_shop") {
            ZGameMgr.instance.ShowScene("ShopScene");
        }
    }

    public override void OnButtonDown (ZButton button) {

    }
}
