/*
 * Makes a UI button look pressed while the pointer holds it. Each frame the shadow is hidden and
 * the button's own material gets its IsDown float set to 1 while the hold lasts. The pointer state
 * comes from a StandaloneInputModule subclass that hands out the pointer record stored under key
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Shadow), typeof(Button))]
public class ButtonWithShadow : MonoBehaviour 
{
    [SerializeField]
    Image m_ImageComponent;

    [SerializeField]
    Shadow m_shadowComponent;

    Material m_buttonMat;

    void Reset()
    {
    }

    void Start()
    {
        // The material is copied first so that setting IsDown changes only this button, not every
        // image sharing the original material.
        m_buttonMat = new Material(m_ImageComponent.material);
        m_ImageComponent.material = m_buttonMat;
    }

    bool detectIfHold
    {
        get
        {
            bool _detectHold = false;
            try{

            // If the current module is not the custom type, or no record exists under key 0, the
            // exception is swallowed and the result stays false.
            CustomStandaloneInputModule _standaloneInput = (CustomStandaloneInputModule)EventSystem.current.currentInputModule;

            PointerEventData data = _standaloneInput.GetPointerData();
            // Held means this button both took the press and is still under the pointer, so
            // dragging off it drops the pressed look.
            _detectHold = (data.pointerPress == gameObject) && (data.pointerEnter == gameObject);

            }catch{}

            return _detectHold;
        }
    }

    void Update()
    {
        m_shadowComponent.enabled = !detectIfHold;
        m_buttonMat.SetFloat("IsDown", detectIfHold ? 1 : 0);
    }
}

public class CustomStandaloneInputModule : StandaloneInputModule
{
    public PointerEventData GetPointerData()
    {
        return m_PointerData[0];
    }
}
