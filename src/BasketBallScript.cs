/*
 * Reports the ball's contacts to the manager by matching object names: each collision plays the
 * hit sound with a value picked by what was hit, and touching the ground starts the miss-and-reset
 * path. A score is reported only when the hoop-inside trigger is entered after the hoop-top
 * trigger.
 */
using UnityEngine;

public class BasketBallScript : MonoBehaviour
{
    [SerializeField] private AudioClip ballHitSFX;
    public bool isCollidedWithHoopTop;
    [SerializeField] private BasketBallManager manager;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
         Debug.Log("collided with " + coll.gameObject.name);
         if(coll.gameObject.name == "baskethoop")
         {
             SoundManager.PlaySFX(ballHitSFX, 0.25f);
         }
         else if(coll.gameObject.name == "ground")
         {
             SoundManager.PlaySFX(ballHitSFX, 0.85f);
             manager.ResetOnGroundHit();
         }
         else
         {
            SoundManager.PlaySFX(ballHitSFX, 0.5f);
         }
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Debug.Log("Triggered with " + collider.gameObject.name);
        if(collider.gameObject.name == "hooptop")
        {
            // Stays set until the manager's reset clears it.
            isCollidedWithHoopTop = true;
        }
        else if(collider.gameObject.name == "hoopinside" && isCollidedWithHoopTop)
        {
            manager.OnBallScored();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
