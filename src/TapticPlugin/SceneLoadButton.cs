/*
 * Loads the scene named in sceneName when the required Button is clicked; it subscribes on enable
 * and unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TapticPlugin
{
    [RequireComponent(typeof(Button))]
    public class SceneLoadButton : MonoBehaviour
    {
        public string sceneName;

        void OnEnable()
        {
            var button = GetComponent<Button>();
            button.onClick.AddListener(LoadScene);
        }

        /// <summary>
        /// Removing the listener here stops repeated enables from stacking duplicate LoadScene
        /// calls.
        /// </summary>
        void OnDisable()
        {
            var button = GetComponent<Button>();
            button.onClick.RemoveListener(LoadScene);
        }

        void LoadScene()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
