/*
 * Moves the hole the player drags across the level and pulls objects into it. While the hole is
 * active and the game is idle, a mouse press (with fewer than two touches) starts the vacuum and
 * records the start point. Dragging moves the hole relative to that point, release stops the
 * vacuum, and the position is then clamped to the play area. ISuckable objects entering its
 * trigger go on layer 14, get nudged toward the centre and become non-kinematic; they return to
 * layer 13 when they leave. Other scripts switch states through ResetPos, Shrink, Expand, Die and
 * StartVacuum.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoleController : ZSingleton<HoleController> 
{
    public bool isActive;
    [SerializeField]
    HoleEndCollision collision;

    [SerializeField]
    ParticleSystem suckParticle;

    [Header("Suck Physics Material")]
    [SerializeField] 
    PhysicMaterial holePhysicsMaterial;

    [SerializeField]
    List<Collider> listOfHoleColliders = new List<Collider>();

    [SerializeField]
    GameObject HoleCover;

    //simple sfx stuff
    AudioSource audioSource;

    //Movement Stuff
    Vector3 initTouch;
    Vector3 initialPos;
    float timingOffset;

    public float pitch;

    float zmin;
    float xmin;

    public bool isBtnDown;

    public bool isInTransition;

    Vector3 initPos;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Sound stays off until StartVacuum enables the source.
        audioSource.enabled = false;
        timingOffset = Random.value * Mathf.PI * 0.5f;
    }


    // Update is called once per frame
    void Update () 
    {
        // Input is read only while the hole is active and the game is IDLE, so a dying or finished
        // round freezes the hole in place.
        if(isActive && GameScene.instance.m_eState == GAME_STATE.IDLE)
        {
            MovementControls();
        }
	}

    public void AdjustPitch()
    {
        // A new pitch between 0.5 and 1.2 is picked on every collected object, so repeated pulls
        // sound different.
        pitch = Random.Range(0.5f, 1.2f);
        audioSource.pitch = pitch;
    }

    void ActivatePhysicsMaterial(bool p_activate)
    {
        // While the vacuum runs, every listed collider gets the suck material; when it stops, the
        // material is cleared back to the default.
        foreach(Collider colli in listOfHoleColliders)
        {
            if(p_activate)
            {
                colli.material = holePhysicsMaterial;
            }else
            {
                colli.material = null;
            }
        }
    }

    void MovementControls()
    {
        // With two or more touches the drag is skipped, but the clamp below still runs.
        if(Input.touchCount < 2)
        {
            // isBtnDown stops a second press from restarting the drag while one is held; Shrink,
            // ResetPos and the end of Expand's tween clear it.
            if(Input.GetMouseButtonDown(0) && !isBtnDown)
            {
                isBtnDown = true;
                initTouch = Input.mousePosition;
                initialPos = transform.position;

                StartVacuum(true);

                if(HoleCover.activeSelf)
                {
                    HoleCover.SetActive(false);
                }
            }

            if(Input.GetMouseButton(0) && isBtnDown)
            {
                // Screen pixels are divided by 35 and screen y maps to world z: a 70 px drag
                // upward moves the hole 2 units along z from where the press began.
                var newPosition = (Input.mousePosition - initTouch) / 35;
                transform.position = initialPos + new Vector3(newPosition.x, 0, newPosition.y);
            }

            if(Input.GetMouseButtonUp(0))
            {
                isBtnDown = false;
                StartVacuum(false);
                audioSource.enabled = false;
            }
        }

        // The allowed area shrinks by a tenth of the hole's scale on each side: at scale 4, x
        // stays within −6.72 to 6.72 and z within −18.6 to 6.6.
        xmin = transform.localScale.x * 0.1f;
        zmin = transform.localScale.z * 0.1f;
        var x = Mathf.Clamp(transform.position.x, -7.12f + xmin, 7.12f - xmin);
        var z = Mathf.Clamp(transform.position.z, -19 + zmin, 7 - zmin);
        transform.position = new Vector3(x, transform.position.y, z);
    }

    public void ResetPos()
    {
        isActive = true;
        isBtnDown = false;
        transform.localPosition = new Vector3(0, 5, -17.74f);
        // The diameter is random between 3.5 and 5 each round, with a fixed thickness of 0.3; the
        // bottom collider is then re-armed and the cover put back.
        float randomizedScale = Random.Range(3.5f, 5);
        transform.localScale = new Vector3(randomizedScale, 0.3f, randomizedScale);
        collision.Reset();
        collision.gameObject.SetActive(true);
        HoleCover.SetActive(true);
    }

    public void StartVacuum(bool p_startVacuum)
    {
        suckParticle.gameObject.SetActive(p_startVacuum);
        ActivatePhysicsMaterial(p_startVacuum);
        audioSource.enabled = p_startVacuum;
    }

    public void Die()
    {
        isActive = false;
        collision.gameObject.SetActive(false);
    }

    public void Shrink()
    {
        isActive = false;
        isBtnDown = false;
        // Running tweens are cancelled first, so a pending Expand cannot grow the hole again after
        // it closes.
        LeanTween.cancel(gameObject);
        // Scaling x and z to 0 over 0.2 s closes the hole while its 0.3 height stays.
        LeanTween.scale(gameObject, new Vector3(0, 0.3f, 0), 0.2f);
        StartVacuum(false);
    }

    public void Expand()
    {
        isActive = true;
        HoleCover.SetActive(true);
        LeanTween.cancel(gameObject);
        float randomizedScale = Random.Range(3.5f, 5);
        // isBtnDown clears only when the 0.1 s grow finishes, so a drag still flagged keeps new
        // presses blocked until then.
        LeanTween.scale(gameObject, new Vector3(randomizedScale, 0.3f, randomizedScale), 0.1f).setOnComplete(()=>
        {
            isBtnDown = false;
        });
    }

    public void OnTriggerEnter(Collider collision)
    {
        var obj = collision.GetComponent<ISuckable>();
        if(obj != null)
        {
            
            collision.gameObject.layer = 14;
            // The pull direction is taken from local positions, which matches world space only
            // when the hole and the object share a parent.
            Vector3 pullDir = transform.localPosition - collision.transform.localPosition;
            Vector3 dir = pullDir.normalized;
            collision.GetComponent<Rigidbody>().AddForce(dir * 100);
            collision.GetComponent<Rigidbody>().isKinematic = false;
        }
    }


    public void OnTriggerStay(Collider collision)
    {
        var obj = collision.GetComponent<ISuckable>();
        if(obj != null)
        {
            
            // OnTriggerStay reapplies layer 14 on every physics step while the object stays
            // inside.
            collision.gameObject.layer = 14;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        var obj = other.GetComponent<ISuckable>();
        if(obj != null)
        {
            other.gameObject.layer = 13;
        }
    }
}
