/*
 * Drives the flipping bottle. Flip hands it to physics. Collisions record the platform it touched,
 * and Update then decides each frame whether it has settled well enough to Land, ReverseLand or
 * die, using rules chosen by mode and level. isFlipped is the shared state: 0 after Reset, 1 after
 * Flip, 2 after touching a newer platform, 3 after most deaths. A landing scores and resets the
 * bottle for the next throw.
 */
using UnityEngine;

public class WaterBottle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the bottle that awoke last; Score and WaterBottleChecker reach the bottle
    /// through it.
    /// </summary>
    public static WaterBottle Instance;
    public int isFlipped;
    public int isGrounded;
    public int isScoreGrounded;
    public AudioClip m_audioHit;
    public AudioClip m_audioDieBurn;
    public float m_angularVelocity;
    public GameObject m_objectSmokeParticle;
    /// <summary>
    /// Serves as the lava: isNearLava measures from the top edge of its box collider.
    /// </summary>
    public GameObject m_objectDie;

    /// <summary>
    /// The platform whose collision moved the bottle to state 2; Land and isWithinBounds measure
    /// against it.
    /// </summary>
    public GameObject  m_lastTouched;

    /// <summary>
    /// Set once the bottle passes through 150 to 210 degrees in mode 13, and cleared only by Reset,
    /// so one upside-down moment in the throw is enough.
    /// </summary>
    bool isFullFlip = false;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// True only while the spin is strictly between -0.5 and 0.5 degrees per second.
    /// </summary>
    bool isNotMoving()
    {
        m_angularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
        if (GetComponent<Rigidbody2D>().angularVelocity < 0.5f
            && GetComponent<Rigidbody2D>().angularVelocity > -0.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// eulerAngles.z lies in 0 to 360, so both ends are tested: 0.5 and 359.5 count as upright, but
    /// 2 does not.
    /// </summary>
    bool isUpright()
    {
        if (transform.eulerAngles.z <= 1.0f ||
            transform.eulerAngles.z >= 359.0f)
        {
            return true;
        }
        return false;
    }

    void checkIfFullFlip()
    {
            if(transform.eulerAngles.z >=150)
            {
                if(transform.eulerAngles.z <=210)
                {
                    isFullFlip = true;
                }
            }
    }
    // Update is called once per frame

    void Update()
    {
        if ( GameScene.instance.GetCurrentMode() == 13)
        {
            checkIfFullFlip();
        }

        // Landing checks run only in state 2. A successful Land goes back to 0 through Score,
        // while an out-of-bounds Land leaves state 2, so the checks run again next frame.
        if (isFlipped == 2)
        {
            // Mode 7 has its own test and skips the level-based checks below.
            if (GameScene.instance.GetCurrentMode() == 7  )
            {
                // Needs spin under 5 degrees per second and a tilt within 10 degrees of upright.
                if (GetComponent<Rigidbody2D>().angularVelocity < 5.0f 
                    && GetComponent<Rigidbody2D>().angularVelocity > -5.0f)
                {
                    if (transform.localEulerAngles.z < 10.0f
                        || transform.localEulerAngles.z > 350.0f)
                    {
                        Land();
                    }
                }
            }
            else if(GameScene.instance.GetCurrentMode() == 11 )
            {
                if (GetComponent<Rigidbody2D>().angularVelocity < 5.0f
                    && GetComponent<Rigidbody2D>().angularVelocity > -5.0f)
                {
                    // Mode 11 accepts both ends: within 10 degrees of upright lands normally, and
                    // between 170 and 190 degrees lands upside down.
                    if (transform.localEulerAngles.z < 10.0f
                    || transform.localEulerAngles.z > 350.0f)
                    {
                        Land();
                    }
                    if (transform.localEulerAngles.z < 190.0f
                    )
                    {
                        if (transform.localEulerAngles.z > 170.0f)
                        {
                            ReverseLand();
                        }
                    }
                }
            }
            else if (GameScene.instance.GetCurrentMode() == 10 )
            {
                // Mode 10 tests only the angle, allowing 20 degrees either way, with no spin
                // limit.
                if (transform.localEulerAngles.z < 20.0f
                    || transform.localEulerAngles.z > 340.0f)
                {
                    Land();
                }
            }
            else if( GameScene.instance.GetCurrentMode() == 12)
            {
                // Modes 12 and 14 both allow spin up to 100 degrees per second, but mode 12
                // accepts 20 degrees of tilt and mode 14 only 10.
                if (GetComponent<Rigidbody2D>().angularVelocity < 100.0f
                    && GetComponent<Rigidbody2D>().angularVelocity > -100.0f)
                {
                    if (transform.localEulerAngles.z < 20.0f
                        || transform.localEulerAngles.z > 340.0f)
                    {
                        Land();
                    }
                }
            }
            else if (GameScene.instance.GetCurrentMode() == 13)
            {
                // Once the spin nearly stops, any rest that is not upright after a full flip is a
                // death; state 3 then keeps this branch from running again.
                if (isNotMoving())
                {
                    if (isUpright() && isFullFlip)
                    {
                        Land();
                    }
                    else
                    {
                        GameScene.instance.Die();
                        isFlipped = 3;
                        
                    }
                }
            }
            else if (GameScene.instance.GetCurrentMode() == 14)
            {
                if (GetComponent<Rigidbody2D>().angularVelocity < 100.0f
                    && GetComponent<Rigidbody2D>().angularVelocity > -100.0f)
                {
                    if (transform.localEulerAngles.z < 10.0f
                        || transform.localEulerAngles.z > 350.0f)
                    {
                        Land();
                    }
                }
            }
            else if (GameScene.instance.GetLevel() > 40
                && GetComponent<Rigidbody2D>().angularVelocity < 5.0f
                && GetComponent<Rigidbody2D>().angularVelocity > -5.0f)
            {
                // Level tests are reached only after every mode test fails; this branch needs
                // level above 40 and spin under 5, and all three level branches allow 20 degrees
                // of tilt.
                if (transform.localEulerAngles.z < 20.0f
                    || transform.localEulerAngles.z > 340.0f)
                {
                    Land();
                }
            }
            else if (GameScene.instance.GetLevel() > 7
                && GetComponent<Rigidbody2D>().angularVelocity < 10.0f
                && GetComponent<Rigidbody2D>().angularVelocity > -10.0f)
            {
                if (transform.localEulerAngles.z < 20.0f
                    || transform.localEulerAngles.z > 340.0f)
                {
                    Land();
                }
            }
            else
            {
                // Reached when neither level branch matched, for example at level 5, and allows
                // spin up to 60 degrees per second.
                if (GetComponent<Rigidbody2D>().angularVelocity < 60.0f
                    && GetComponent<Rigidbody2D>().angularVelocity > -60.0f)
                {
                    if (transform.localEulerAngles.z < 20.0f
                        || transform.localEulerAngles.z > 340.0f)
                    {
                        Land();
                    }
                }
            }
        }

        if (GameScene.instance.GetCurrentMode() == 14)
        {
            // In mode 14, dropping to within 2 units above the lava top kills, checked every frame
            // without needing a collision. A dead bottle is not killed again.
            if (isFlipped != 3 && isNearLava())
            {
                GameScene.instance.Die();
                isFlipped = 3;
                ZAudioMgr.Instance.PlaySFX(m_audioDieBurn);
                // Sinks the bottle 2 units over half a second and places the smoke 2 units below
                // it, where the sink ends.
                LeanTween.moveLocalY(this.gameObject, transform.localPosition.y - 2.0f, 0.5f);
                m_objectSmokeParticle.gameObject.SetActive(true);
                m_objectSmokeParticle.transform.localPosition = transform.localPosition - new Vector3(0, 2.0f, 0);
            }
        }
    }

    public bool isWithinBounds()
    {
        // With no platform touched yet, nothing counts as in bounds, so Land returns early.
        if( m_lastTouched == null )
        {
            return false;
        }

        // Starts as an empty box at the last platform and grows to cover every box collider on it.
        Bounds combinedBounds = new Bounds( m_lastTouched.transform.position, Vector3.zero);

        var colliders = m_lastTouched.GetComponents<BoxCollider2D>();
        foreach (var item in colliders)
        {
            combinedBounds.Encapsulate(item.bounds);
        }

        float x = m_lastTouched.transform.position.x;
        float y = m_lastTouched.transform.position.y;


        // The edges use the platform's own x and the combined half-width. A platform at x 0 whose
        // colliders span -3 to 3 gives the open range -3 to 3, and the bottle must also be above
        // the platform's y.
        float leftX = x - combinedBounds.extents.x;
        float rightX = x + combinedBounds.extents.x;

        if (transform.position.x > leftX)
        {
            if (transform.position.x < rightX)
            {
                if (this.transform.position.y > m_lastTouched.transform.position.y )
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    public bool isNearLava()
    {
        float waterBottleYPos = transform.position.y;
        // Lava centred at y -10 with a half-height of 1 has its top at -9, so the bottle counts as
        // near at y -7 or below.
        float lavaTopY = m_objectDie.transform.position.y + m_objectDie.GetComponent<BoxCollider2D>().bounds.extents.y;
        
        if (lavaTopY + 2.0f >= waterBottleYPos)
        {
            return true;
        }
        return false;
    }

    public void Score()
    {
        // Reset runs right after scoring, so the bottle is kinematic and back in state 0 before
        // the caller zeroes its motion and tweens its rotation.
        GameScene.instance.Score(1);
        Instance.Reset();
    }

    public void CheckScore()
    {
    }

    public void ReverseLand()
    {
        // Once the results screen is up, landings no longer score.
        if( GameScene.instance.m_eState == GAME_STATE.RESULTS )
        {
            return;
        }
        Score();

        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // Turns the bottle to 180 degrees over 0.2 seconds to settle it upside down.
        LeanTween.rotateLocal(this.gameObject, new Vector3(0, 0, 180), 0.2f);
    }

    public void Land()
    {
        if( GameScene.instance.m_eState == GAME_STATE.RESULTS )
        {
            return;
        }

        if (!isWithinBounds())
        {
            return;
        }
        if (GameScene.instance.GetCurrentMode() == 15)
        {
            // In mode 15 the bottle rides the platform it landed on. Landing on the platform whose
            // name matches GetCurrentPlatformName is a death. Otherwise the spinner is told of the
            // landing, with shouldSpeedUp true while the score is 3 or less.
            transform.parent = m_lastTouched.transform;
            if(FidgetSpinnerPlatform.instance().GetCurrentPlatformName() == m_lastTouched.name)
            {
                GameScene.instance.Die();
                isFlipped = 3;
                return;
            }
            bool shouldSpeedUp = GameScene.instance.GetScore() <= 3;
            FidgetSpinnerPlatform.instance().BottleLanded(m_lastTouched.name, shouldSpeedUp);
        } 
        Score();
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        LeanTween.rotateLocal(this.gameObject, Vector3.zero, 0.2f);
    }

    public void Flip()
    {
        // State 1 lets OnCollisionEnter2D accept a platform; the box collider stays off for 0.2
        // seconds, so no collision can register in that window.
        isFlipped = 1;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<BoxCollider2D>().enabled = false;
        LeanTween.delayedCall(0.2f, EnableColliders);
    }

    private void EnableColliders()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void Reset()
    {
        // Cancels any landing or sinking tween first, then zeroes motion, makes the body kinematic
        // and clears the full-flip flag for the next throw.
        LeanTween.cancel(gameObject);
        GetComponent<Rigidbody2D>().centerOfMass = new Vector2(0.0f, -0.5f);
        ZAudioMgr.Instance.StopSFX(m_audioDieBurn);
        m_objectSmokeParticle.gameObject.SetActive(false);
        isFlipped = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        isFullFlip = false;

    }

    /// <summary>
    /// A gravity of exactly 8 gets angular drag 1 and any other value gets 0.4; a later
    /// SetAngularDrag overrides either.
    /// </summary>
    public void SetGravity( float gravityValue )
    {
        GetComponent<Rigidbody2D>().gravityScale = gravityValue;
        if( gravityValue == 8.0f)
        {
            GetComponent<Rigidbody2D>().angularDrag = 1.0f;
        }
        else
        {
            GetComponent<Rigidbody2D>().angularDrag = 0.4f;
        }
    }

    public void SetAngularDrag( float value )
    {
        GetComponent<Rigidbody2D>().angularDrag = value;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (GameScene.instance.GetCurrentMode() == 14)
        {
             // In mode 14, any contact within 60 degrees of upright snaps the bottle straight and
             // leaves a spin of 5, well inside that mode's landing limit of 100.
             if (transform.localEulerAngles.z < 60.0f
            || transform.localEulerAngles.z > 300.0f)
            {
                GetComponent<Rigidbody2D>().angularVelocity = 5.0f;
                transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }

        // A Die-tagged hit kills without checking state; because state 3 then fails the isFlipped
        // test below, the platform branch cannot fire for the same contact.
        if (coll.gameObject.tag =="Die")
        {
            GameScene.instance.Die();
            isFlipped = 3;
        }
        if (coll.gameObject.tag == "Lava" && isFlipped != 3)
        {
            GameScene.instance.Die();
            isFlipped = 3; 
            ZAudioMgr.Instance.PlaySFX(m_audioDieBurn);
            LeanTween.moveLocalY(this.gameObject, transform.localPosition.y - 2.0f, 0.5f);
            m_objectSmokeParticle.gameObject.SetActive(true);
            m_objectSmokeParticle.transform.localPosition = transform.localPosition - new Vector3(0, 2.0f, 0);
        }
        else
        if (isFlipped == 1 && coll.gameObject.GetComponent<PlatformObject>())
        {
            // Only a platform numbered above the current level counts as progress; touching one
            // that is equal or lower is a death.
            if (coll.gameObject.GetComponent<PlatformObject>().currentNumber > GameScene.instance.GetLevel())
            {
                if (coll.gameObject.GetComponent<PlatformObject>().isMoving != PlatformObject.Status.NONE)
                {
                    LeanTween.cancel(coll.gameObject);
                }
                m_lastTouched = coll.gameObject;
                
                isFlipped = 2;
                // Below level 1000 the contact halves both speeds, so a spin of 200 degrees per
                // second becomes 100.
                if (GameScene.instance.GetLevel() < 1000)
                {
                    GetComponent<Rigidbody2D>().angularVelocity /= 2.0f;
                    GetComponent<Rigidbody2D>().velocity /= 2.0f;
                }
            }
            else
            {
                GameScene.instance.Die();
                isFlipped = 3;
                Debug.Log("Flip 0");
            }
        }
        
    }



    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Coin")
        {
            coll.gameObject.SetActive(false);
            GameScene.instance.AddCoins( 1 );
        }
    }

    void GroundedRoutine()
    {
        // Fewer than 2 grounded contacts only logs; 2 or more is a death.
        if (isGrounded < 2)
        {
            Debug.Log("Score");
        }
        else
        {
            GameScene.instance.Die();
        }
    }
}
