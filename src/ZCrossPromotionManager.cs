/*
 * An empty singleton whose object must also carry a Canvas and a GraphicRaycaster.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
public class ZCrossPromotionManager : ZSingleton<ZCrossPromotionManager> {
}
