/*
 * Runs a memory sequence game: items start locked at a centre point, then the first few entries of
 * a shuffled order fly out one by one to shuffled slots on a circle, and the player must touch
 * them in the order they appeared. Each correct click sends the item back to the centre, a
 * finished round reshuffles both arrays and shows the next sequence, and a wrong click ends the
 * game and saves the star count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MemoryGameScript : MonoBehaviour
{
    [SerializeField] private ItemScript[] memoryItems;
    [SerializeField] private Transform centrePosition;
    [SerializeField] private Text gameInfoText;

    [SerializeField] private float radius;

    /// <summary>
    /// orderArray[k] is the ID of the item shown and expected k-th; positionArray[k] is the circle
    /// slot it moves to.
    /// </summary>
    private int[] orderArray;
    private int[] positionArray;
    
    private int numItemClicked;
    private int activeRound;
    /// <summary>
    /// Starts at three and grows to six, so memoryItems needs at least six entries.
    /// </summary>
    private int numActiveItems = 3;

    [SerializeField] private AudioClip gameOverSFX;
    [SerializeField] private AudioClip clickSFX;
    [SerializeField] private AudioClip gotSFX;

    private bool isGameOver;
    private int numStarsGot;

    [SerializeField] private Text infoStarText;
    [SerializeField] private Text scoreText;

    // Start is called before the first frame update
    void Start()
    {
       orderArray = new int[memoryItems.Length];
       positionArray = new int[memoryItems.Length];

       for (int i = 0; i < orderArray.Length; i++)
       {
           orderArray[i] = i;
           positionArray[i] = i;
           // IDs equal indices, so orderArray values index memoryItems directly.
           memoryItems[i].ItemID = i;
           
       }

       Shuffle(orderArray);
       Shuffle(positionArray);

       infoStarText.text = string.Empty;
       scoreText.text = ":0";
       ResetItems();
       StartCoroutine(ShowMemoryAfterDelay(2.5f));
    }

    public void BackToMenu()
    {
        GameData.numGamesPlayed++;
        SceneManager.LoadScene("0_menu");
    }

    private void ResetItems()
    {
        for(int i = 0; i < memoryItems.Length; i++)
        {
            memoryItems[i].transform.position = centrePosition.position;
            // Locks every item until EnableClickOnItems unlocks the active ones.
            memoryItems[i].isClicked = true;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place.
    /// </summary>
    private void Shuffle(int[] array)
    {
        for(int i=0; i < array.Length-1; i++)
        {
            // Any of the elements from i on, i itself included; the upper bound is exclusive.
            int rndIndex = Random.Range(i, array.Length);
            int temp = array[i];
            array[i] = array[rndIndex];
            array[rndIndex] = temp;
        }
    }

    IEnumerator ShowMemoryAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowMemoryItems();
    }

    public bool OnItemClicked(ItemScript item)
    {
        if(isGameOver)
        {
            return false;
        }

        bool result = false;
        // A wrong item ends the game and returns false, so that item does not lock itself.
        if(orderArray[numItemClicked] == item.ItemID)
        {
            Debug.Log("Correct Order");
            SoundManager.PlaySFX(clickSFX);
            item.TweenTo(centrePosition.position, 0.35f, 0);
            result = true;
            numItemClicked ++;

            checkForNextRound();
        }
        else
        {
            Debug.Log("Game Over");
            GameOver();
            
        }
        return result;
    }

    private void GameOver()
    {
        SoundManager.PlaySFX(gameOverSFX);
        // The item that should have been touched pulses to show the answer.
        int index = orderArray[numItemClicked];
        memoryItems[index].TweenYoyo();
        isGameOver = true;

        if(infoStarText.text == string.Empty)
        {
            infoStarText.text = "Game Over";
        }
        else
        {
            infoStarText.text += "\n Game Over";
        }

        // Saved under level ID 1; only a higher count replaces the stored one.
        GameData.SaveNumStarsGot(1, numStarsGot);
    }

    private void checkForNextRound()
    {
        // Rounds 1–2 show 3 items, 3–4 show 4, 5–6 show 5, then 6. Stars arrive after rounds 2, 4
        // and 7, and every later round keeps three.
        if(numItemClicked == numActiveItems)
        {
            SoundManager.PlaySFX(gotSFX);
            activeRound++;
            scoreText.text = ":" + activeRound;

            if(activeRound == 2)
            {
                numActiveItems = 4;
                numStarsGot = 1;
                infoStarText.text = "stars:*";
            }
            else if(activeRound == 4)
            {
                numActiveItems = 5;
                numStarsGot = 2;
                infoStarText.text = "stars:**";
            }
            else if(activeRound == 6)
            {
                numActiveItems = 6;
            }

            if(activeRound >= 7)
            {
                numStarsGot = 3;
                infoStarText.text = "stars:***";

            }

            Shuffle(orderArray);
            Shuffle(positionArray);
            numItemClicked = 0;
            gameInfoText.text = "ROUND\n" + activeRound;
            StartCoroutine(ShowMemoryAfterDelay(1.5f));
        }
    }

    private void ShowMemoryItems()
    {
        // Slots are spaced by the full item count, not the active count: with 6 items they sit 60
        // degrees apart. Moves start 0.5 s apart, so their order shows the sequence.
        float angle = (2 * Mathf.PI / memoryItems.Length);
        Vector3 centre = centrePosition.position;

        for (int i = 0; i < numActiveItems; i++)
        {
            Vector3 newPos = new Vector3(centre.x + radius * Mathf.Cos(positionArray[i] * angle),
                                         centre.y + radius * Mathf.Sin(positionArray[i] * angle),
                                         0);
            int indexToMove = orderArray[i];                                                 
            memoryItems[indexToMove].transform.DOMove(newPos, 0.35f).SetDelay(i * 0.5f).SetEase(Ease.OutBack).Play();                                    
        }

        // Waits 0.6 s per item, 1.8 s for three, which outlasts the last move ending at 1.35 s.
        StartCoroutine(EnableClickOnItems(0.6f * numActiveItems));
    }

    IEnumerator EnableClickOnItems(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameInfoText.text = "Touch in Order";
        for(int i=0; i < numActiveItems; i++)
        {
            int index = orderArray[i];
            memoryItems[index].isClicked = false;
        }
    }

    /// <summary>
    /// Returns the step at which an item ID is expected, or 0 when it is absent.
    /// </summary>
    private float getOrderOf(int index)
    {
        for (int i = 0; i < memoryItems.Length; i++)
        {
            if(orderArray[i] == index)
            {
                return i;
            }
        }

        return 0;
    }

    // Update is called once per frame
    void Update()
    {
         if(Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
            return;
        }

    }
}
