/*
 * Results screen: Awake stores the instance in a static field, and releasing the play button
 * switches to the home scene.
 */
using UnityEngine;

public class ResultsScene : ZGameScene {

    /* PUBLIC */
	public static ResultsScene instance;

	void Awake () {
		instance = this;
	}

     /* LISTENERS */
    public override void OnButtonUp (ZButton button) {

        if(button.name == "btn_play") {
			ZGameMgr.instance.ShowScene("HomeScene");
        }
    }

    public override void OnButtonDown (ZButton button) {

    }
}
