/*
 * Runs a memory puzzle of numbered boxes over three rounds on 3x3, 3x4 and 4x4 grids. For each
 * round, StorePosArray sets the time limit and slot positions, SetupBoxesOnGrid numbers the boxes
 * and scatters them to shuffled slots, and Update hides the numbers after waitTime.
 * OnNumBoxClicked takes two picks and swaps those boxes with a tween. When every box is back in
 * its own slot, the round is won and the next one loads after a pause. Running out of time, or
 * clearing the third round, ends the game and saves the stars.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SwapGameManager : MonoBehaviour
{
    /// <summary>
    /// In inspector order: entry 0 sits at the top-left slot and entry 1 one slot to its right,
    /// which Awake uses to derive the spacing.
    /// </summary>
    [SerializeField]
    NumBoxScript[] boxArray;
    Vector3 startPos;
    [SerializeField]
    float boxGap = 0;
    /// <summary>
    /// Slot positions in row-major order, indexed by each box's currentPos.
    /// </summary>
    Vector3[] boxPosArray;
    int numBoxesActive = 16;
    int numCols=0;
    int numRows=0;

    /// <summary>
    /// The first and second picks of the current swap; numClicks counts the picks and resets when
    /// the swap tween ends.
    /// </summary>
    NumBoxScript box1;
    NumBoxScript box2;
    int numClicks;
    /// <summary>
    /// Blocks new picks while a swap tween is running.
    /// </summary>
    bool isBoxSwapping;

    int activeRound;

    bool isGameStarted = true;
    /// <summary>
    /// True while the numbers are shown at the start of a round; the round clock does not run
    /// during this phase.
    /// </summary>
    bool isWaitingForNextRound = true;

    //level progress bar
    [SerializeField]
    GameObject timeBar;
    [SerializeField]
    float maxTimeBarScale;
    float gameTimer;
    float maxGameTimer;

    float waitTimer = 0;
    [SerializeField]
    float waitTime;

    float gameWonTimer;
    [SerializeField]
    float maxGameWonDisplayTimer;

    bool isGameOver;
    bool isGameWon;

    //text
    [SerializeField]
    Text timeText;
    [SerializeField]
    Text gameInfoText;
    int numStarsGot;

    //sound
    [SerializeField]
    AudioClip levelUpSFX;
    [SerializeField]
    AudioClip gameOverSFX;

    public void BackToMenu()
    {
        GameData.numGamesPlayed++;

        SceneManager.LoadScene("0_menu");
    }
    // Use this for initialization
    void Awake()
    {
        startPos = boxArray[0].transform.position;
        boxGap = boxArray[1].transform.position.x - boxArray[0].transform.position.x;

        // Starting at -1 lets LoadNextRound's increment select round 0.
        activeRound = -1;
        LoadNextRound();
    }

    /// <summary>
    /// Box i always keeps number i+1 and originalPos i but is placed at the shuffled slot arr[i];
    /// boxes past numCols*numRows are hidden. On a 3x3 grid, arr[0]=4 sends box 0 (number 1) to
    /// slot 4, the center.
    /// </summary>
    void SetupBoxesOnGrid()
    {
        numBoxesActive = numCols * numRows;
        int[] arr = new int[numBoxesActive];
        for (int i = 0; i < numBoxesActive; i++)
            arr[i] = i;
        Shuffle(arr);

        for (int i = 0; i < boxArray.Length; i++)
        {
            if (i >= numBoxesActive)
            {
                boxArray[i].gameObject.SetActive(false);
            }
            else
            {
                boxArray[i].gameObject.SetActive(true);
                boxArray[i].originalPos = i;
                boxArray[i].currentPos = arr[i];

                boxArray[i].SetValue(i+1);
                boxArray[i].gameManager = this;
                boxArray[i].transform.position = boxPosArray[boxArray[i].currentPos];
            }
        }
    }

    /// <summary>
    /// Also resets the round clock and redraws the time bar at full length.
    /// </summary>
    void StorePosArray()
	{
        if (boxPosArray == null)
            boxPosArray = new Vector3[boxArray.Length];

        if(activeRound == 0)
        {
            maxGameTimer = 25;
            numCols = 3;
            numRows = 3;
        }
        else if(activeRound == 1)
        {
            maxGameTimer = 30;
            numCols = 3;
            numRows = 4;
        }
        else if (activeRound == 2)
        {
            maxGameTimer = 40;
            numCols = 4;
            numRows = 4;
        }

        gameTimer = 0;

        SetTimeBar();

        for (int i = 0; i < numCols * numRows; i++)
        {
            // Row-major: with 3 columns, i=5 gives row 1 and col 2, placed at startPos plus
            // 2*boxGap in x and minus boxGap in y.
            int row = i / numCols;
            int col = i % numCols;

            Debug.Log("row,col" + row +","+ col);
            // Calling Set on the array element changes the stored Vector3 in place, because array
            // elements are accessed directly rather than copied.
            boxPosArray[i].Set(startPos.x + (col*boxGap), startPos.y - (row*boxGap), 0);
        }
	}

    // Durstenfeld's Shuffle
    void Shuffle(int[] array)
    {
        // Each i takes a random element from i to the end, since the int upper bound of
        // Random.Range is exclusive; the last element needs no pass of its own.
        for (int i = 0; i < array.Length - 1; i++)
        {
            // Get a random member of the array remaining in the set:
            int j = Random.Range(i, array.Length);
            //Swap it with the current member
            int tmp = array[i];
            array[i] = array[j];
            array[j] = tmp;
        }
    }

    /// <summary>
    /// Returns false after game over or while a swap tween is running. Otherwise the first accepted
    /// click becomes box1, and the second becomes box2 and starts the swap.
    /// </summary>
    public bool OnNumBoxClicked(NumBoxScript boxScript)
    {
        if (isGameOver == true)
            return false;

        bool isClickTaken = false;
        if (isBoxSwapping == false)
        {
            isClickTaken = true;

            numClicks++;
            if (numClicks == 1)
            {
                box1 = boxScript;
            }
            else if (numClicks == 2)
            {
                box2 = boxScript;
                checkForSwap();
            }
            else
                isClickTaken = false;
        }

        return isClickTaken;
    }

    /// <summary>
    /// Tweens the two boxes to each other's spots with an overshooting ease. Box2's tween is 0.05 s
    /// shorter, so box2 has already arrived when box1's completion callback runs.
    /// </summary>
    void checkForSwap()
    {
        isBoxSwapping = true;

        float swapTime = 0.45f;

        box1.transform.DOMove(box2.transform.position, swapTime)
            .OnComplete(onSwapComplete)
            .SetEase(Ease.OutBack)
            .Play();

        box2.transform.DOMove(box1.transform.position, swapTime-0.05f)
            .SetEase(Ease.OutBack)
            .Play();
    }

    /// <summary>
    /// Swaps the slot indices to match the new positions, clears the pick count and then checks for
    /// a win.
    /// </summary>
    void onSwapComplete()
    {
        isBoxSwapping = false;
        numClicks = 0;

        //toggle current pos
        int temp = box1.currentPos;
        box1.currentPos = box2.currentPos;
        box2.currentPos = temp;

        box1.HideAndReset();
        box2.HideAndReset();

        CheckForGameComplete();
    }

    /// <summary>
    /// The round is won only when every active box's currentPos equals its originalPos; the scan
    /// stops at the first mismatch.
    /// </summary>
    void CheckForGameComplete()
    {
        bool gameWon = true;
        for (int i = 0; i < numCols*numRows; i++)
        {
            if (boxArray[i].currentPos != boxArray[i].originalPos)
            {
                gameWon = false;
                break;
            }
        }

        if(gameWon == true)
        {
            for (int i = 0; i < numCols * numRows; i++)
                boxArray[i].ShowValue();

            isGameWon = true;
            // Update then waits maxGameWonDisplayTimer before loading the next round.
            gameWonTimer = 0;
        }
    }

    void SetTimeBar()
    {
        Vector3 barScale = timeBar.transform.localScale;
        // The bar shrinks linearly: maxTimeBarScale 10, maxGameTimer 25 and 5 s elapsed give
        // 10*20/25 = 8.
        barScale.x = maxTimeBarScale * (maxGameTimer - gameTimer) / maxGameTimer;
        timeBar.transform.localScale = barScale;
    }

    void Update()
    {
        // Escape leaves even after game over, as in the other games.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
            return;
        }

        if (isGameOver == true)
            return;

        // Only one phase runs per frame: the win pause, the reveal wait or the round clock.
        if (isGameWon == true)
        {
            gameWonTimer += Time.deltaTime;
            if(gameWonTimer > maxGameWonDisplayTimer)
            {
                gameWonTimer = 0;
                isGameWon = false;
                LoadNextRound();
            }
        }
        else if(isWaitingForNextRound == true)
        {
            waitTimer += Time.deltaTime;
            if (waitTimer > waitTime)
            {
                waitTimer = 0;
                isWaitingForNextRound = false;
                HideValues();
            }
        }
        else if(isGameStarted == true)
        {
            //Level gametime
            gameTimer += Time.deltaTime;
            // Running out of time ends the whole game, not just the round.
            if (gameTimer > maxGameTimer)
            {
                GameOver();
            }
            else
            {
                SetTimeBar();
            }
        }
    }

    /// <summary>
    /// Stars count cleared rounds: entering round 1 gives one and round 2 gives two, while clearing
    /// round 2 gives the third and ends the game. Round 0 clears any earlier text.
    /// </summary>
    void LoadNextRound()
    {
        activeRound++;
        if (activeRound == 0)
            gameInfoText.text = string.Empty;

        if (activeRound < 3)
        {
            isWaitingForNextRound = true;
            SoundManager.PlaySFX(levelUpSFX);
            if (activeRound > 0)
                numStarsGot++;

            if(numStarsGot == 1)
                gameInfoText.text = "star:*";
            else if (numStarsGot == 2)
                gameInfoText.text = "star:**";


            // StorePosArray must run first, because SetupBoxesOnGrid places the boxes at the slot
            // positions it computes.
            StorePosArray();
            SetupBoxesOnGrid();
        }
        else
        {
            numStarsGot++;
            if(numStarsGot == 3)
                gameInfoText.text = "star:***";
            GameOver();
        }
    }

    /// <summary>
    /// Reveals every active number and saves the stars under level index 5.
    /// </summary>
    void GameOver()
    {
        isGameOver = true;
        for(int i=0; i<numCols*numRows; i++)
        {
            boxArray[i].ShowValue();
        }

        SoundManager.PlaySFX(gameOverSFX);
        if (gameInfoText.text == string.Empty)
            gameInfoText.text = "Game Over";
        else
            gameInfoText.text += "\n Game Over";

        GameData.SaveNumStarsGot(5, numStarsGot);
    }

    void HideValues()
    {
        for (int i = 0; i < numCols * numRows; i++)
        {
            boxArray[i].HideValue();
        }
    }
}
