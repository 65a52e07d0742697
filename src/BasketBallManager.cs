/*
 * Runs a one-button basketball shot: before launch each frame swings a power value between 0 and 1
 * and places an aiming arrow around the frozen ball, and a click makes the ball dynamic and pushes
 * it along the current angle with force scaled by that power. The ball script reports back through
 * OnBallScored and ResetOnGroundHit, and the latter waits 2.5 seconds, then re-freezes the ball
 * and re-arms the arrow. A scored shot moves the ball to another preset spot with its own angle,
 * while a miss keeps the spot. The fifth miss ends the game and saves the star count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BasketBallManager : MonoBehaviour
{
    /// <summary>
    /// Measured clockwise from straight up, since x uses the sine and y the cosine; it is
    /// overwritten from angleArray whenever the ball changes spot.
    /// </summary>
    [Range(0, 6.35f)] [SerializeField] private float angleInRad = 0.25f;
    [SerializeField] private Rigidbody2D basketBallRB;
    private Vector3 ballInitPos;

    [SerializeField] private float minForce;
    [SerializeField] private float maxForce = 100f;

    [SerializeField] private float minballRadius;
    [SerializeField] private float maxballRadius;

    [SerializeField] private GameObject arrow;
    [SerializeField] private Text scoreText;
    [SerializeField] private Text gameInfotext;
    [SerializeField] private Image powerBarImg;

    [SerializeField] private AudioClip ballLaunchSFX;
    [SerializeField] private AudioClip ballScoredSFX;
    [SerializeField] private AudioClip ballResetSFX;
    [SerializeField] private AudioClip gameOverSFX;

    private float currentPower;
    [SerializeField] private float powerChangeSpeed;
    private bool isPowerIncreasing = true; 
    [SerializeField] private GameObject[] ballUIArray;
    private int numBallMissed;
    private bool isBallScored;
    private int numScored;
    private bool isBasketBallLaunched;
    private bool isResetCalled;
    private int numStarsGot;

    [SerializeField] private Transform[] ballPosArray;
    [SerializeField] private float[] angleArray;
    private int currentBallPos = -1;
    /// <summary>
    /// Starts true so the first freeze picks a spot; only OnBallScored sets it again, so only a
    /// scored ball moves.
    /// </summary>
    private bool changeBallPosFlag = true;

    [SerializeField] private int ForceBallPos;

    private bool isGameOver;

    // Start is called before the first frame update
    void Start()
    {
        ballInitPos = basketBallRB.transform.position;
        FreezeTheBall();
    }

    public void BackToMenu()
    {
        GameData.numGamesPlayed++;
        SceneManager.LoadScene("0_menu");
    }

    private void FreezeTheBall()
    {
        if (!changeBallPosFlag)
        {
            basketBallRB.gameObject.transform.position = ballPosArray[currentBallPos].position;
        }
        if(changeBallPosFlag)
        {
            changeBallPosFlag = false;
            ChangeBallPosition();
        }
        
        basketBallRB.velocity = Vector2.zero;
        basketBallRB.angularVelocity = 0;
        basketBallRB.bodyType = RigidbodyType2D.Static;
    }

    private void ChangeBallPosition()
    {
        // Draws run from 0 to 10, so ballPosArray and angleArray need at least 11 entries. A
        // repeat draw is bumped to the next index, wrapping 10 to 0, so the spot always changes.
        if(currentBallPos == -1)
        {
            currentBallPos = Random.Range(0, 11);
        }
        else
        {
            int rndInt = Random.Range(0, 11);
            if(rndInt == currentBallPos)
            {
                rndInt++;
                if(rndInt > 10)
                {
                    rndInt = 0;
                }
            }
            currentBallPos = rndInt;
        }

        basketBallRB.gameObject.transform.position = ballPosArray[currentBallPos].position;
        angleInRad = angleArray[currentBallPos];
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
            return;
        }

        if(isGameOver)
        {
            return;
        }

        if(!isBasketBallLaunched && Input.GetMouseButtonDown(0))
        {
            LaunchBasketBall();
        }

        if(!isBasketBallLaunched)
        {
            updatePower();
            SetArrowPosAndRotation();
        }
    }

    /// <summary>
    /// Ping-pongs currentPower between 0 and 1 at powerChangeSpeed per second; with speed 2 a sweep
    /// takes half a second. An overshoot is clamped to the limit and flips direction.
    /// </summary>
    private void updatePower()
    {
        if(isPowerIncreasing)
        {
            currentPower += Time.deltaTime * powerChangeSpeed;
            if(currentPower > 1)
            {
                currentPower = 1;
                isPowerIncreasing = false;
            }
        }
        else
        {
            currentPower -= Time.deltaTime * powerChangeSpeed;
            if(currentPower < 0)
            {
                currentPower = 0;
                isPowerIncreasing = true;
            }
        }

        powerBarImg.fillAmount = currentPower;
    }

    private void SetArrowPosAndRotation()
    {
        // The arrow sits farther out as power rises: radii 1 and 3 at power 0.5 give 2. Its z
        // rotation is 90 minus the angle in degrees, so 0.25 rad (about 14.3 degrees) gives about
        // 75.7.
        float ballRadius = minballRadius + (maxballRadius - minballRadius) * currentPower;

        Vector3 position = basketBallRB.transform.position + new Vector3(ballRadius * Mathf.Sin(angleInRad),
                ballRadius * Mathf.Cos(angleInRad), 0);
        arrow.transform.position = position;
        arrow.transform.rotation = Quaternion.Euler(Vector3.back * (angleInRad * Mathf.Rad2Deg - 90));
    }

    /// <summary>
    /// Stars are set only when the count lands exactly on 3, 6 or 10, and each replaces the earlier
    /// star text.
    /// </summary>
    public void OnBallScored()
    {
        Debug.Log("Scored");
        isBallScored = true;
        changeBallPosFlag = true;
        SoundManager.PlaySFX(ballScoredSFX);
        numScored++;
        scoreText.text = ":" + numScored;

        if(numScored == 3)
        {
            numStarsGot = 1;
            gameInfotext.text = "*";
        }
        else if(numScored == 6)
        {
            numStarsGot = 2;
            gameInfotext.text = "**";
        }
        else if(numScored == 10)
        {
            numStarsGot = 3;
            gameInfotext.text = "***";
        }
    }

    private void LaunchBasketBall()
    {
        SoundManager.PlaySFX(ballLaunchSFX);
        arrow.SetActive(false);
        isBasketBallLaunched = true;
        basketBallRB.bodyType = RigidbodyType2D.Dynamic;

        // With minForce 0, maxForce 100 and power 0.4 the force is 40, split into 40·sin for x and
        // 40·cos for y.
        float force = minForce + (maxForce - minForce) * currentPower;
        Vector2 forceToGive = new Vector2(force * Mathf.Sin(angleInRad),
                                    force * Mathf.Cos(angleInRad));

        basketBallRB.AddForce(forceToGive);
    }

    /// <summary>
    /// The flag makes repeated ground contacts during the wait count as one miss and start one
    /// reset.
    /// </summary>
    public void ResetOnGroundHit()
    {
        if(!isResetCalled)
        {
            isResetCalled = true;
            if(!isBallScored)
            {
                numBallMissed++;
                updateBallMiss();
            }

            StartCoroutine(ResetBasketBall(2.5f));
        }
    }

    /// <summary>
    /// Icons are hidden from index 4 down to 0, so ballUIArray needs five entries.
    /// </summary>
    private void updateBallMiss()
    {
        if(numBallMissed == 1)
        {
            ballUIArray[4].SetActive(false);
        }
        else if(numBallMissed == 2)
        {
            ballUIArray[3].SetActive(false);
        }
        else if(numBallMissed == 3)
        {
            ballUIArray[2].SetActive(false);
        }
        else if(numBallMissed == 4)
        {
            ballUIArray[1].SetActive(false);
        }
        else if(numBallMissed == 5)
        {
            ballUIArray[0].SetActive(false);
            GameOver();
        }
    }

    private void GameOver()
    {
        SoundManager.PlaySFX(gameOverSFX);
        isGameOver = true;
        if(gameInfotext.text == string.Empty)
        {
            gameInfotext.text = "Game Over";
        }
        else
        {
            gameInfotext.text += "\n Game Over";
        }
        // Saved under level ID 2; GameData keeps only a higher count.
        GameData.SaveNumStarsGot(2, numStarsGot);
    }

    IEnumerator ResetBasketBall(float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.PlaySFX(ballResetSFX);
        // The next shot must pass the hoop-top trigger again before a score counts.
        basketBallRB.gameObject.GetComponent<BasketBallScript>().isCollidedWithHoopTop = false;
        FreezeTheBall();
        isBallScored = false;
        arrow.SetActive(true);
        isResetCalled = false;
        isBasketBallLaunched = false;
    }
}
