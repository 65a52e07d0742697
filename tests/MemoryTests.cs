/*
 * Drives the memory game: after a delay the items leave the center one at a time in the order held
 * by orderArray, then the player must tap them in that same order. ItemPosition maps a place in
 * that order to an item object, and ItemsOut counts items away from the origin. PlayRound waits
 * out a round's showing phase and then taps its items correctly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MemoryTests
{
    private static MemoryGameScript game => Play.Find("GameManager").GetComponent<MemoryGameScript>();

    private static Vector3 ItemPosition(int orderIndex)
    {
        return Play.Position("item" + Play.Field<int[]>(game, "orderArray")[orderIndex]);
    }

    private static int ItemsOut()
    {
        // An item counts as out once it is more than 0.1 from the origin.
        return Enumerable.Range(0, 6).Count(i => Play.Position("item" + i).sqrMagnitude > 0.01f);
    }

    /// <summary>
    /// Waits until the round's items are out and taps them in order; returns how many went out.
    /// </summary>
    private static int PlayRound(float delay)
    {
        int count = Play.Field<int>(game, "numActiveItems");
        // Waits the delay, 0.6 per item and a 0.1 margin, e.g. 3 items after a 2.5 delay wait 4.4
        // seconds.
        Play.Run("wait " + (delay + 0.6f * count + 0.1f));
        int itemsOut = ItemsOut();
        for (int k = 0; k < count; k++)
        {
            Play.Tap(ItemPosition(k));
        }
        Play.Run("wait 0.4");
        return itemsOut;
    }

    [Fact]
    public void ItemsLeaveInOrderAndTappingThemInThatOrderScoresTheRound()
    {
        Play.Load("memory");
        // The first item leaves between 2.4 and 2.6 seconds and the second between 2.6 and 3.1.
        Play.Run("wait 2.4");
        Assert.Equal(0, ItemsOut());
        Play.Run("wait 0.2");
        Assert.NotEqual(Vector3.zero, ItemPosition(0));
        Assert.Equal(Vector3.zero, ItemPosition(1));
        Play.Run("wait 0.5");
        Assert.NotEqual(Vector3.zero, ItemPosition(1));
        Assert.Equal(Vector3.zero, ItemPosition(2));
        // A tap while items are still going out does not bring one back.
        Play.Tap(ItemPosition(0));
        Assert.NotEqual(Vector3.zero, ItemPosition(0));

        Play.Run("wait 1.2");
        Assert.Equal("Touch in Order", Play.Text("info"));
        // Once all three are out, each sits 3 from the origin.
        Assert.All(Enumerable.Range(0, 3), k => Assert.Equal(9, ItemPosition(k).sqrMagnitude, 3));

        Assert.Contains("sfx clickSFX 1", Play.Tap(ItemPosition(0)));
        Play.Run("wait 0.4");
        // A correctly tapped item returns to the origin.
        Assert.Equal(Vector3.zero, ItemPosition(0));
        Play.Tap(ItemPosition(1));
        Assert.Contains("sfx gotSFX 1", Play.Tap(ItemPosition(2)));
        Assert.Equal(":1", Play.Text("score"));
        Assert.Equal("ROUND\n1", Play.Text("info"));

        // The next round starts sending items out between 1.4 and 1.6 seconds after the last tap.
        Play.Run("wait 1.4");
        Assert.Equal(0, ItemsOut());
        Play.Run("wait 0.2");
        Assert.Equal(1, ItemsOut());
    }

    [Fact]
    public void RoundsAddItemsAndStarsAndAWrongTapEndsTheGameSavingThem()
    {
        Play.Load("memory");
        int[] itemsOut = Enumerable.Range(1, 7).Select(round =>
        {
            // The first round starts after 2.5 seconds, later ones after 1.5.
            int count = PlayRound(round == 1 ? 2.5f : 1.5f);
            // Indexed by round: one star from round 2, two from round 4, three at round 7.
            string[] stars = { "", "", "stars:*", "stars:*", "stars:**", "stars:**", "stars:**", "stars:***" };
            Assert.Equal(stars[round], Play.Text("stars"));
            return count;
        }).ToArray();
        // Round r shows 3 + (r - 1) / 2 items in integer division.
        Assert.Equal(new[] { 3, 3, 4, 4, 5, 5, 6 }, itemsOut);
        Assert.Equal(":7", Play.Text("score"));

        Play.Run("wait 5.8");
        // Tapping the second item in the order first is a wrong tap.
        Play.Tap(ItemPosition(1));

        Assert.Equal("stars:***\n Game Over", Play.Text("stars"));
        // Memory keeps its stars under index 1.
        Assert.Equal(3, GameData.NumStarsGot(1));
    }

    [Fact]
    public void TheLastItemIsNotAlwaysShownSecondToLast()
    {
        // Over 20 loads, the item at order index 4 must be something other than item 5 at least
        // once, so the order is shuffled.
        Assert.Contains(Enumerable.Range(0, 20).Select(_ =>
        {
            Play.Load("memory");
            return Play.Field<int[]>(game, "orderArray")[4];
        }), item => item != 5);
    }

    [Fact]
    public void AWrongTapEndsTheGameAndTheDueItemPulses()
    {
        Play.Load("memory");
        Play.Run("wait 4.4");

        // The wrong tap plays the game-over sound exactly once.
        Assert.Single(Play.Tap(ItemPosition(2)).Split('\n'), line => line == "sfx gameOverSFX 1");

        Assert.Equal("Game Over", Play.Text("stars"));
        Assert.Equal(0, GameData.NumStarsGot(1));
        // The item that was due pulses: its scale reaches 1.2 at half a second and is back to 1 at
        // one second.
        string due = "item" + Play.Field<int[]>(game, "orderArray")[0];
        Play.Run("wait 0.25");
        Assert.InRange(Play.Find(due).transform.localScale.x, 1.05f, 1.15f);
        Play.Run("wait 0.25");
        Assert.Equal(1.2f, Play.Find(due).transform.localScale.x, 2);
        Play.Run("wait 0.5");
        Assert.Equal(1f, Play.Find(due).transform.localScale.x, 2);
        // After game over, taps are ignored.
        Assert.DoesNotContain("sfx", Play.Tap(ItemPosition(0)));
        Assert.NotEqual(Vector3.zero, ItemPosition(0));
    }
}
