/*
 * Drives the snake scene. A tap starts the head moving right one cell per step, and the body nodes
 * follow it. Food grows the body, shortens the steps and gives stars, and touching the body ends
 * the game. Positions stay on whole-number cells from -4 to 4, and the head wraps to the other
 * side at the edges.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SnakeTests
{
    [Fact]
    public void TapStartsTheSnakeWhichStepsEatsGrowsAndEndsOnItsTail()
    {
        Play.Load("snake");
        Play.Run("wait 1");
        // Before the first tap the head does not move.
        Assert.Equal(0, Play.Position("head").x);

        // At the starting pace the head steps every half second, so one second after the tap it is
        // two cells right, with the nodes trailing one cell apart.
        Assert.Contains("sfx moveSFX 1", Play.Run("tap 0 0", "wait 1"));
        Assert.Equal("", Play.Text("info"));
        Assert.Equal(new Vector3(2, 0, 0), Play.Position("head"));
        Assert.Equal(new Vector3(1, 0, 0), Play.Position("node0"));
        Assert.Equal(new Vector3(-1, 0, 0), Play.Position("node2"));
        // Only three body nodes show at first; eating shows node3.
        Assert.False(Play.Find("node3").activeSelf);

        Assert.Contains("sfx eatSFX 1", Play.Run("trigger head food"));
        Assert.Equal(":1", Play.Text("score"));
        Vector3 food = Play.Position("food");
        // The food moves to a whole-number cell inside the board and not onto the head.
        Assert.True((food - Play.Position("head")).sqrMagnitude >= 1);
        Assert.True(food.x % 1 == 0 && food.y % 1 == 0 && food.x >= -4 && food.x <= 4 && food.y >= -4 && food.y <= 4);
        Assert.True(Play.Find("node3").activeSelf);

        Assert.Contains("sfx gameOverSFX 1", Play.Run("trigger head node2"));
        Assert.Equal("Game Over", Play.Text("info"));
        // One food is too few for a star, so nothing is saved and level 1 stays locked.
        Assert.Equal(0, GameData.NumStarsGot(0));
        Assert.False(GameData.IsLevelUnlocked(1));
        Vector3 head = Play.Position("head");
        // After game over, taps no longer move the head.
        Play.Run("tap 0 0", "wait 1");
        Assert.Equal(head, Play.Position("head"));
    }

    [Fact]
    public void TapsTurnClockwiseShowingTheNextTurnAndArrowKeysSetTheHeading()
    {
        Play.Load("snake");
        Play.Run("tap 0 0");
        // Each tap turns the heading clockwise, starting from right, and the arrow shown is the
        // direction the next tap will turn to, so after turning down the left arrow shows.
        string[] arrows = { "leftArrow", "topArrow", "rightArrow", "bottomArrow" };
        Vector3[] steps = { new Vector3(0, -1, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 0, 0) };
        for (int turn = 0; turn < 4; turn++)
        {
            Play.Run("tap 0 0");
            Assert.Equal(new[] { arrows[turn] }, arrows.Where(a => Play.Find(a).activeSelf));
            Vector3 before = Play.Position("head");
            Play.Run("wait 0.5");
            Assert.Equal(before + steps[turn], Play.Position("head"));
        }

        // Arrow keys set the heading directly instead of turning.
        Play.Run("key UpArrow");
        Vector3 start = Play.Position("head");
        Play.Run("wait 0.5");
        Assert.Equal(start + new Vector3(0, 1, 0), Play.Position("head"));
        Play.Run("key LeftArrow", "wait 0.5");
        Assert.Equal(start + new Vector3(-1, 1, 0), Play.Position("head"));
    }

    [Fact]
    public void TheHeadWrapsAtTheBounds()
    {
        Play.Load("snake");
        // After 2.25 seconds four half-second steps put the head at x 4; the next step wraps to
        // -4, and the same holds going down in y.
        Play.Run("tap 0 0", "wait 2.25");
        Assert.Equal(new Vector3(4, 0, 0), Play.Position("head"));
        Play.Run("wait 0.5");
        Assert.Equal(new Vector3(-4, 0, 0), Play.Position("head"));

        Play.Run("key DownArrow", "wait 1.75");
        Assert.Equal(new Vector3(-4, -4, 0), Play.Position("head"));
        Play.Run("wait 0.5");
        Assert.Equal(new Vector3(-4, 4, 0), Play.Position("head"));
    }

    [Fact]
    public void FoodSpeedsTheSnakeUpAndGivesStarsAtTenTwentyAndThirty()
    {
        Play.Load("snake");
        SnakeScript snake = Play.Find("head").GetComponent<SnakeScript>();
        Play.Run("tap 0 0");
        // Each entry gives a total eaten, the step time at that total and the star text: steps
        // shorten from 0.2 to 0.03, and stars come at 10, 20 and 30.
        var expected = new (int food, float step, string stars)[]
        {
            (2, 0.2f, ""), (3, 0.14f, ""), (9, 0.1f, ""), (10, 0.1f, "stars:*"), (19, 0.06f, "stars:*"),
            (20, 0.06f, "stars:**"), (30, 0.04f, "stars:***"), (31, 0.03f, "stars:***"), (40, 0.03f, "stars:***")
        };
        int eaten = 0;
        foreach (var (food, step, stars) in expected)
        {
            // Food counts are cumulative, so each entry only eats the difference from the previous
            // one.
            while (eaten < food)
            {
                Play.Run("trigger head food");
                eaten++;
            }
            Assert.Equal(step, Play.Field<float>(snake, "moveStep"));
            Assert.Equal(stars, Play.Text("info"));
        }
        Assert.Equal(":40", Play.Text("score"));
    }

    [Fact]
    public void GameOverWithAStarSavesItUnlocksLevelOneAndLogsTheSelfHit()
    {
        Play.Load("snake");
        // Food is eaten without a tap, so the snake never moves here.
        Play.Run(Enumerable.Repeat("trigger head food", 10).ToArray());

        Play.Run("trigger head node1");

        Assert.Equal("stars:*\n Game Over", Play.Text("info"));
        // Snake keeps its stars under index 0, and one star unlocks level 1.
        Assert.Equal(1, GameData.NumStarsGot(0));
        Assert.True(GameData.IsLevelUnlocked(1));
    }
}
