/*
 * Holds a promo data asset with store links, text and two colours, an empty component, and a
 * component that makes a button look pressed. That component checks each frame whether the button
 * is showing its pressed sprite. While it is, the parent moves down by a fixed offset and the
 * shadow is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Data", menuName = "CrossPromo/Game", order = 1)]
public class CrossPromoData : ScriptableObject
{
    public string iosLink;
    public string androidLink;
    public string title;
    public string description;
    public Color mainColor;
    public Color subColor;
}

public class CrossPromoShake : MonoBehaviour
{
}

public class ButtonInteractionObj : MonoBehaviour
{
    [SerializeField]
    Button m_ButtonComponent;

    [SerializeField]
    Image m_ButtonImg;

    Vector2 m_normalParentPos;

    [SpaceAttribute]
    [SerializeField]
    RectTransform m_ParentObjRect;

    [SerializeField]
    Shadow m_Shadow;

    [SerializeField]
    float m_ParentPressedPos = -6.75f;


    void Awake()
    {
        // The rest position is captured once, and each frame the parent is placed relative to it.
        m_normalParentPos = m_ParentObjRect.anchoredPosition;
    }

    void Update()
    {
        // This works only when the button swaps sprites, because the pressed sprite then becomes
        // the image's override sprite.
        bool _pressed = (m_ButtonImg.overrideSprite == m_ButtonComponent.spriteState.pressedSprite);

        m_ParentObjRect.anchoredPosition = new Vector2(m_normalParentPos.x, m_normalParentPos.y + (_pressed ? m_ParentPressedPos : 0));

        if (m_Shadow != null){
            m_Shadow.enabled = !_pressed;
        }
    }
}
