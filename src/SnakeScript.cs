/*
 * Runs a grid snake game. Update adds frame time and calls StepOneUnit once per moveStep, which
 * moves the head by moveDistance, moves each tail node into the slot ahead of it, and wraps across
 * the boundary transforms. A first tap starts play, and each later tap turns the heading. A
 * trigger contact with food grows the snake, speeds it up and can award stars, while contact with
 * a node tagged Player ends the game and saves the stars to GameData. Escape returns to the menu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SnakeScript : MonoBehaviour {

    /// <summary>
    /// Ordered from the node right behind the head to the end of the tail; StepOneUnit shifts every
    /// entry one slot per step, whether it is shown or hidden.
    /// </summary>
    public Transform[] TailNodes;

    /// <summary>
    /// Seconds between steps; changeMoveStepTime lowers it as food is collected.
    /// </summary>
    [SerializeField] float moveStep = 0.5f;
    /// <summary>
    /// Start overwrites this with the x gap between the head and the first tail node, so the
    /// inspector value is replaced at runtime.
    /// </summary>
    [SerializeField] float moveDistance = 0.1f;
    /// <summary>
    /// Accumulates frame time; the remainder left after subtracting moveStep carries over into the
    /// next step.
    /// </summary>
    private float moveTimer;

    //direction of travel
    [SerializeField] int horzDirection = 1;
    /// <summary>
    /// While moving, one of the two directions is nonzero; vertDirection 1 lowers y (down) and -1
    /// raises it (up).
    /// </summary>
    [SerializeField] int vertDirection = 0;

    //score
    [SerializeField] Text scoreText;

    //Direction Indicator
    [SerializeField] GameObject leftArrow;
    [SerializeField] GameObject rightArrow;
    [SerializeField] GameObject TopArrow;
    [SerializeField] GameObject bottomArrow;

    //grid layout
    [SerializeField] int numRows;
    [SerializeField] int numColums;
    [SerializeField] float gridSpacing = 1;

    int numFoodCollected;
    /// <summary>
    /// Count of shown nodes; Start hides TailNodes from this index on, and AddSnakeNode shows the
    /// next one.
    /// </summary>
    int numSnakeNodes = 3;
    [SerializeField] int maxNumSnakeNodes = 5;

    //snake top-left node position
    [SerializeField] Vector3 gridStartPos;

    //boundary protion
    [SerializeField] Transform top;
    [SerializeField] Transform bottom;
    [SerializeField] Transform left;
    [SerializeField] Transform right;
    /// <summary>
    /// Width and height of the play area; StepOneUnit adds or subtracts them to move the head to
    /// the opposite side.
    /// </summary>
    private float horzDistance;
    private float vertDistance;
    /// <summary>
    /// Wrapping is applied only while this is true, and nothing in this class changes it.
    /// </summary>
    private bool isBoundsReset = true;

    private bool isGameOver;

    [SerializeField] Transform foodItem;

    //star info
    [SerializeField] Text infoStarText;
    private bool isGameStarted;
    private int numStarsGot;

    [SerializeField] AudioClip moveSFX;
    [SerializeField] AudioClip eatSFX;
    [SerializeField] AudioClip gameOverSFX;

    // Use this for initialization
    void Start () {
        // Derives the step length from the starting layout, which expects the first tail node to
        // sit one grid step from the head along x.
        moveDistance = Mathf.Abs(TailNodes[0].position.x - transform.position.x);
        horzDistance = right.position.x - left.position.x;
        vertDistance = top.position.y - bottom.position.y;

        scoreText.text = ":0";

        DisableSnakeNodes();
        SetDirectionArrow();
        PlaceFoodInRandomRowColumn();
    }

    /// <summary>
    /// Hides all four indicators and then shows the one matching the current heading; if both
    /// directions are zero, none is shown.
    /// </summary>
    private void SetDirectionArrow()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        TopArrow.SetActive(false);
        bottomArrow.SetActive(false);

        if (vertDirection == 0)
        {
            if (horzDirection == 1)
                bottomArrow.SetActive(true);
            else if (horzDirection == -1)
                TopArrow.SetActive(true);
        }
        else if (vertDirection == 1)
            leftArrow.SetActive(true);
        else if (vertDirection == -1)
            rightArrow.SetActive(true);

    }

    public void BackToMenu()
    {
        // Counts the game as played before the scene switch unloads this object.
        GameData.numGamesPlayed++;

        SceneManager.LoadScene("0_menu");
    }

    /// <summary>
    /// Runs on the first tap and clears the prompt held in infoStarText.
    /// </summary>
    void StartTheGame()
    {
        SoundManager.PlaySFX(moveSFX);
        isGameStarted = true;
        infoStarText.text = string.Empty;
    }

    void DisableSnakeNodes()
    {
        for(int i=0; i<TailNodes.Length; i++)
        {
            if(i >= numSnakeNodes)
                TailNodes[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks random grid cells until one lies at least 1 unit from the head, then moves the food
    /// there. For example, gridStartPos (-2,3), spacing 1, randRow 2 and randCol 1 give the point
    /// (0,2).
    /// </summary>
    void PlaceFoodInRandomRowColumn()
    {
        Vector3 randPoint = new Vector3();
        Vector3 headPos = transform.position;
        float distance = 0;

        do {
            Debug.Log("New Grid");

            // With int arguments Random.Range excludes the upper bound, so the indices run from 0
            // to numRows-1 and from 0 to numColums-1.
            int randRow = Random.Range(0, numRows);
            int randCol = Random.Range(0, numColums);

            randPoint.x = gridStartPos.x + (randRow * gridSpacing);
            randPoint.y = gridStartPos.y - (randCol * gridSpacing);

            // The squared length avoids a square root; because the threshold is 1, comparing it to
            // 1 matches comparing the plain distance.
            distance = (randPoint - headPos).sqrMagnitude;
            Debug.Log("distance = "+distance);
        } while (distance < 1);

        foodItem.transform.position = randPoint;
    }

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            BackToMenu();
            return;
        }

        // Before the first tap, only a tap is handled; after game over, only Escape is.
        if (isGameStarted == false || isGameOver == true)
        {
            if (Input.GetMouseButtonDown(0) && isGameStarted == false)
                StartTheGame();

            return;
        }

        // Subtracting moveStep instead of zeroing the timer keeps the extra time, so steps stay on
        // the moveStep rhythm; at most one step runs per frame.
        moveTimer += Time.deltaTime;
        if (moveTimer > moveStep)
        {
            moveTimer -= moveStep;
            StepOneUnit();
        }

        // Each tap turns the heading a quarter turn clockwise: right becomes down, down becomes
        // left, left becomes up and up becomes right. The new heading takes effect on the next
        // step.
        if (Input.GetMouseButtonDown(0))
        {
            if(vertDirection == 0)
            {
                if (horzDirection == 1)
                    vertDirection = 1;
                else if (horzDirection == -1)
                    vertDirection = -1;

                horzDirection = 0;
            }
            else
            {
                if (vertDirection == 1)
                    horzDirection = -1;
                else if (vertDirection == -1)
                    horzDirection = 1;
                
                vertDirection = 0;
            }

            SetDirectionArrow();
        }


        //Debug (for emulator testing)
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            vertDirection = 0;
            horzDirection = 1;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            vertDirection = 0;
            horzDirection = -1;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            horzDirection = 0;
            vertDirection = -1;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            horzDirection = 0;
            vertDirection = 1;
        }
    }

    /// <summary>
    /// Handles the head's trigger contacts: objects tagged collect are food, and nodes tagged
    /// Player end the game.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Head Hit");
        if (collision.gameObject.tag == "collect")
        {
            Debug.Log("Fruit Collect");
            numFoodCollected++;
            scoreText.text = ":" + numFoodCollected;
            // The food moves at once, before the new node and the new speed are applied.
            PlaceFoodInRandomRowColumn();

            SoundManager.PlaySFX(eatSFX);
            AddSnakeNode();
            changeMoveStepTime();
        }
        else if (collision.gameObject.tag == "Player")
        {
            OnSelfHit();
        }
    }

    /// <summary>
    /// Shows the next hidden node only while the count is below maxNumSnakeNodes; the counter keeps
    /// rising past that, so the visible length stops at maxNumSnakeNodes.
    /// </summary>
    void AddSnakeNode()
    {
        if (numSnakeNodes < maxNumSnakeNodes)
        {
            TailNodes[numSnakeNodes].gameObject.SetActive(true);
        }

        numSnakeNodes++;
    }

    /// <summary>
    /// Sets the step time by food-count bands. The first item gives 0.2 s and the fifth falls in
    /// the up-to-8 band, giving 0.12 s; past 36 the last value stays. Stars are set at 10, 20 and
    /// 30 items.
    /// </summary>
    void changeMoveStepTime()
    {
        if (numFoodCollected <= 2)
            moveStep = 0.2f;
        else if (numFoodCollected <= 4)
            moveStep = 0.14f;
        else if (numFoodCollected <= 8)
            moveStep = 0.12f;
        else if (numFoodCollected <= 12)
            moveStep = 0.1f;
        else if (numFoodCollected <= 18)
            moveStep = 0.08f;
        else if (numFoodCollected <= 24)
            moveStep = 0.06f;
        else if (numFoodCollected <= 30)
            moveStep = 0.04f;
        else if (numFoodCollected <= 36)
            moveStep = 0.03f;

        if(numFoodCollected >= 30)
        {
            numStarsGot = 3;
            infoStarText.text = "stars:***";
        }
        else if(numFoodCollected >= 20)
        {
            numStarsGot = 2;
            infoStarText.text = "stars:**";
        }
        else if(numFoodCollected >= 10)
        {
            numStarsGot = 1;
            infoStarText.text = "stars:*";
        }
    }

    public void OnSelfHit()
    {
        GameOver();
        isGameOver = true;
    }

    void GameOver()
    {
        SoundManager.PlaySFX(gameOverSFX);
        isGameOver = true;

        // Appends to any star line already shown, so both lines stay visible.
        if(infoStarText.text == string.Empty)
            infoStarText.text = "Game Over";
        else
            infoStarText.text += "\n Game Over";

        // Saves the stars under level index 0; one star or more unlocks level 1.
        GameData.SaveNumStarsGot(0, numStarsGot);

        if (numStarsGot >= 1)
            GameData.UnlockLevel(1);
    }

    /// <summary>
    /// Node i takes node i-1's position, going from the end backwards so each position is copied
    /// before it is overwritten; node 0 takes the head's old spot, and then the head advances.
    /// Example: a head at x=2 heading right with moveDistance 0.5 and right at 2.2 reaches 2.5,
    /// which wraps to 2.5 minus horzDistance.
    /// </summary>
    void StepOneUnit()
    {
        Vector3 currPos = gameObject.transform.position;

        for (int i = TailNodes.Length-1; i > 0; i--)
        {
            TailNodes[i].transform.position = TailNodes[i - 1].transform.position;
        }
        TailNodes[0].transform.position = currPos;

        if (vertDirection == 0)
        {
            if (horzDirection > 0)
            {
                currPos.x = currPos.x + moveDistance;

                if (isBoundsReset)
                {
                    if (currPos.x > right.position.x)
                        currPos.x -= horzDistance;
                }
            }
            else if (horzDirection < 0)
            {
                currPos.x = currPos.x - moveDistance;

                if (isBoundsReset)
                {
                    if (currPos.x < left.position.x)
                        currPos.x += horzDistance;
                }
            }
        }

        if (horzDirection == 0)
        {
            if (vertDirection > 0)
            {
                // A positive vertDirection moves the head down the screen.
                currPos.y = currPos.y - moveDistance;

                if (isBoundsReset)
                {
                    if (currPos.y < bottom.position.y)
                        currPos.y += vertDistance;
                }
            }
            else if (vertDirection < 0)
            {
                currPos.y = currPos.y + moveDistance;

                if (isBoundsReset)
                {
                    if (currPos.y > top.position.y)
                        currPos.y -= vertDistance;
                }
            }
        }

        gameObject.transform.position = currPos;
    }
}
