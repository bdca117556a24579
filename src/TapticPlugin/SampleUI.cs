/*
 * Forwards UI button events to TapticManager and logs each call; the int from the button is cast
 * straight to the feedback enum.
 */
using UnityEngine;

namespace TapticPlugin
{
    public class SampleUI : MonoBehaviour
    {
        public void OnNotificationClick(int index)
        {
            // Casting an int to an enum does not range-check it, so the index should match a
            // defined value.
            TapticManager.Notification((NotificationFeedback)index);
            Debug.LogFormat("notification {0}", index);
        }

        public void OnImpactClick(int index)
        {
            TapticManager.Impact((ImpactFeedback)index);
            Debug.LogFormat("impact {0}", index);
        }

        public void OnSelectionUpdate()
        {
            TapticManager.Selection();
            Debug.Log("selection");
        }
    }
}
