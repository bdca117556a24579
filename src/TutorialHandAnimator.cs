/*
 * Loops a tutorial gesture. AnimateUpperRight places the hand, shows the pressed sprite and moves
 * it 3 right and 8 up. AnimateRelease shows the raised sprite, and AnimateReset puts the hand back
 * and starts again.
 */
using UnityEngine;

public class TutorialHandAnimator : MonoBehaviour
{
    public Sprite m_spriteDown;
    public Sprite m_spriteUp;

    Vector3     currentPosition;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AnimateUpperRight(Vector3 position)
    {
        LeanTween.cancel(gameObject);
        currentPosition = position;
        gameObject.transform.position = currentPosition;
        LeanTween.move(gameObject, gameObject.transform.position + new Vector3(3.0f, 8.0f, 0), 0.6f).setOnComplete(AnimateRelease);
        gameObject.GetComponent<SpriteRenderer>().sprite = m_spriteDown;
    }

    public void AnimateRelease()
    {
        // Tweening X to the value it already has acts as a 0.8 second pause before the reset.
        LeanTween.moveX(gameObject, gameObject.transform.position.x, 0.8f).setOnComplete(AnimateReset);
        gameObject.GetComponent<SpriteRenderer>().sprite = m_spriteUp;
    }

    public void AnimateReset()
    {
        transform.localPosition = currentPosition;
        AnimateUpperRight(currentPosition);
    }
}
