/*
 * Ok hides this screen, then has the game scene set up the level.
 */
using UnityEngine;

public class ShareScreen : MonoBehaviour
{
    public void Ok()
    {
        gameObject.SetActive(false);
        GameScene.instance.SetupLevel();
    }
}
