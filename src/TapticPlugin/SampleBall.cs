/*
 * On each collision, plays the hit sound and a haptic impact, both scaled by the relative impact
 * speed. Retey moves the ball back to where it was when it was enabled.
 */
using UnityEngine;

namespace TapticPlugin
{
    [RequireComponent( typeof(Rigidbody), typeof(AudioSource))]
    public class SampleBall : MonoBehaviour
    {
        public AudioClip se;

        Vector3 startPosition;

        AudioSource audioSource;


        void OnEnable()
        {
            startPosition = transform.position;
            audioSource = GetComponent<AudioSource>();
        }

        void OnCollisionEnter(Collision collision)
        {
            var mag = collision.relativeVelocity.magnitude;
            this.audioSource.PlayOneShot(this.se, mag);
            Debug.LogFormat("hit :{0}", mag);

            var feedback = ImpactFeedback.Light;
            // Speeds below 2 give Light, speeds from 2 up to 5 give Medium, and 5 or more give
            // Heavy, so a hit at 3.5 gives Medium.
            if (mag < 2f)
            {
                feedback = ImpactFeedback.Light;
            }
            else if (mag < 5f)
            {
                feedback = ImpactFeedback.Medium;
            }
            else
            {
                feedback = ImpactFeedback.Heavy;
            }

            TapticManager.Impact(feedback);
        }

        public void Retey()
        {
            transform.position = startPosition;
        }
    }
}
