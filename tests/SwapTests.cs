/*
 * Drives the swap game: numbered boxes start shuffled with their numbers shown, the numbers hide
 * after about three seconds, and tapping two boxes swaps their places. Once every box is back in
 * its original slot, the next round loads with more boxes. If the round timer runs out first, the
 * game ends. Helpers read boxArray by reflection, keep only active boxes, and Solve puts every box
 * back in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SwapTests
{
    private static SwapGameManager manager => Play.Find("GameManager").GetComponent<SwapGameManager>();
    private static NumBoxScript[] boxes => Play.Field<NumBoxScript[]>(manager, "boxArray");
    private static NumBoxScript[] active => boxes.Where(b => b.gameObject.activeSelf).ToArray();

    private static string[] Numbers()
    {
        // Reads each active box's text through its object name, in boxArray order.
        return active.Select(b => Play.Text(b.gameObject.name)).ToArray();
    }

    /// <summary>
    /// Swaps each box into its place with two taps.
    /// </summary>
    private static void Solve()
    {
        foreach (NumBoxScript box in active)
        {
            // Each swap puts the current box into its original slot by trading with whichever box
            // holds that slot; the 0.5 wait lets the swap finish before the next tap.
            if (box.currentPos != box.originalPos)
            {
                NumBoxScript other = active.First(b => b.currentPos == box.originalPos);
                Play.Tap(box.transform.position);
                Play.Tap(other.transform.position);
                Play.Run("wait 0.5");
            }
        }
    }

    [Fact]
    public void NumbersShowThenHideAndSwappingEveryBoxIntoPlaceLoadsTheNextRound()
    {
        Play.Load("swap");
        Assert.Equal(9, active.Length);
        // Over 20 loads box 7 must land outside slot 8 at least once, so the layout is shuffled.
        Assert.Contains(Enumerable.Range(0, 20).Select(_ =>
        {
            Play.Load("swap");
            return boxes[7].currentPos;
        }), slot => slot != 8);
        Assert.Equal(Enumerable.Range(1, 9).Select(n => n.ToString()), Numbers());
        // Numbers still show at 2.9 seconds and are gone by 3.1.
        Play.Run("wait 2.9");
        Assert.Equal("1", Play.Text("box0"));
        Play.Run("wait 0.2");
        Assert.All(Numbers(), n => Assert.Equal("", n));
        Play.Run("wait 12.5");
        Assert.Equal(2, Play.Find("timeBar").transform.localScale.x, 1);

        NumBoxScript box = active.First(b => b.currentPos != b.originalPos);
        Vector3 first = box.transform.position;
        NumBoxScript other = active.First(b => b.currentPos == box.originalPos);
        Vector3 second = other.transform.position;
        Play.Tap(first);
        // Tapping a box shows its number, originalPos + 1.
        Assert.Equal((box.originalPos + 1).ToString(), Play.Text(box.gameObject.name));
        Play.Tap(second);
        Play.Run("wait 0.5");
        // The two boxes trade places, the first one is now in place, and both numbers hide again.
        Assert.Equal(second, box.transform.position);
        Assert.Equal(first, other.transform.position);
        Assert.Equal(box.originalPos, box.currentPos);
        Assert.All(Numbers(), n => Assert.Equal("", n));

        Solve();
        Assert.Equal(Enumerable.Range(1, 9).Select(n => n.ToString()), Numbers());
        // The solved round ends with the level-up sound within 1.6 seconds, then a 12-box round
        // begins with one star.
        Assert.Contains("sfx levelUpSFX 1", Play.Run("wait 1.6"));
        Assert.Equal(12, active.Length);
        Assert.Equal("star:*", Play.Text("info"));
    }

    [Fact]
    public void TapsAreRefusedOnTheSameBoxAndDuringASwap()
    {
        Play.Load("swap");
        Play.Run("wait 3.1");
        NumBoxScript a = boxes[0], b = boxes[1], c = boxes[2];
        int posA = a.currentPos, posB = b.currentPos, posC = c.currentPos;

        Play.Tap(a.transform.position);
        // The second tap on the same box is refused, so a and b form the pair; c, tapped while
        // they move, stays hidden and unswapped.
        Play.Tap(a.transform.position);
        Play.Tap(b.transform.position);
        Play.Tap(c.transform.position);
        Assert.Equal("", Play.Text("box2"));
        Play.Run("wait 0.5");

        Assert.Equal(new[] { posB, posA, posC }, new[] { a.currentPos, b.currentPos, c.currentPos });
        Play.Tap(c.transform.position);
        // After the swap ends, taps are taken again.
        Assert.Equal("3", Play.Text("box2"));
    }

    [Fact]
    public void ThreeSolvedRoundsGiveThreeStarsAndEndTheGame()
    {
        Play.Load("swap");
        // Per round: box count, time limit and the star text shown at its start.
        int[] sizes = { 9, 12, 16 };
        float[] times = { 25, 30, 40 };
        string[] stars = { "", "star:*", "star:**" };
        for (int round = 0; round < 3; round++)
        {
            Assert.Equal(sizes[round], active.Length);
            Assert.Equal(times[round], Play.Field<float>(manager, "maxGameTimer"));
            Assert.Equal(stars[round], Play.Text("info"));
            // The 3.1 wait passes the phase where numbers show.
            Play.Run("wait 3.1");
            Solve();
            Play.Run("wait 1.6");
        }

        Assert.Equal("star:***\n Game Over", Play.Text("info"));
        // Swap keeps its stars under index 5.
        Assert.Equal(3, GameData.NumStarsGot(5));
    }

    [Fact]
    public void TimeRunningOutEndsTheGameShowingTheNumbers()
    {
        Play.Load("swap");
        // At 27.9 seconds the 25-second limit has not yet ended the game; 0.3 seconds more does.
        Play.Run("wait 3.1", "wait 24.8");
        Assert.Equal("", Play.Text("info"));

        Assert.Contains("sfx gameOverSFX 1", Play.Run("wait 0.3"));

        Assert.Equal("Game Over", Play.Text("info"));
        // At game over every number shows again.
        Assert.Equal(Enumerable.Range(1, 9).Select(n => n.ToString()), Numbers());
        Assert.Equal(0, GameData.NumStarsGot(5));
        Vector3 box = Play.Position("box0");
        // Taps after game over no longer swap boxes.
        Play.Tap(box);
        Play.Tap(Play.Position("box1"));
        Play.Run("wait 0.5");
        Assert.Equal(box, Play.Position("box0"));
    }
}
