/*
 * Drives the basketball scene through typed commands and checks the shot cycle. A power bar swings
 * while the ball sits static at a spot, and a tap launches it along that spot's angle. A pass
 * through the hoop top and then the inside scores, and a ground hit resets the ball after a delay.
 * The helper properties reread the manager, ball and spot through Play on each use, so they
 * reflect the current scene. Shot plays one full shot, scoring or missing, and waits past the
 * reset.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BasketballTests
{
    private static BasketBallManager manager => Play.Find("GameManager").GetComponent<BasketBallManager>();
    private static Rigidbody2D ball => Play.Find("ball").GetComponent<Rigidbody2D>();
    /// <summary>
    /// Index into the manager's spot and angle tables; the tests see it change only after a scoring
    /// shot resets.
    /// </summary>
    private static int spot => Play.Field<int>(manager, "currentBallPos");

    private static string Shot(bool scores)
    {
        // The 2.5 wait outlasts the reset, which comes between 2.4 and 2.5 seconds after the
        // ground hit, so the next shot starts from a static ball.
        return Play.Run(scores ? new[] { "tap 0 0", "trigger ball hooptop", "trigger ball hoopinside", "collide ball ground", "wait 2.5" }
            : new[] { "tap 0 0", "collide ball ground", "wait 2.5" });
    }

    [Fact]
    public void ThePowerSwingsATapLaunchesAlongTheAngleAndAScoreMovesTheBall()
    {
        Play.Load("basketball");
        Assert.Equal(RigidbodyType2D.Static, ball.bodyType);
        Assert.Equal(Play.Position("spot" + spot), Play.Position("ball"));
        float angle = Play.Field<float[]>(manager, "angleArray")[spot];

        Play.Run("wait 0.5");
        float power = Play.Find("powerBar").GetComponent<UnityEngine.UI.Image>().fillAmount;
        Assert.InRange(power, 0.45f, 0.55f);
        Vector3 arrow = Play.Position("arrow") - Play.Position("ball");
        // The arrow grows with power: its length from the ball is 1 plus the fill amount, so about
        // 1.5 here.
        Assert.Equal(1 + power, Math.Sqrt(arrow.sqrMagnitude), 3);
        // Atan2 with x first measures the angle from straight up, which is why the launch velocity
        // below uses sine for x and cosine for y.
        Assert.Equal(Math.Atan2(arrow.x, arrow.y), angle, 3);
        Play.Run("wait 0.6");
        Assert.InRange(Play.Find("powerBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.8f, 0.95f);
        power = Play.Find("powerBar").GetComponent<UnityEngine.UI.Image>().fillAmount;

        Assert.Contains("sfx ballLaunchSFX 1", Play.Run("tap 0 0"));
        Assert.Equal(RigidbodyType2D.Dynamic, ball.bodyType);
        Assert.False(Play.Find("arrow").activeSelf);
        // Launch speed from power, e.g. a fill of 0.9 gives (300 + 360) * 0.02 = 13.2.
        float speed = (300 + 400 * power) * 0.02f;
        Assert.Equal(speed * Math.Sin(angle), ball.velocity.x, 3);
        Assert.Equal(speed * Math.Cos(angle), ball.velocity.y, 3);

        Assert.Contains("sfx ballScoredSFX 1", Play.Run("trigger ball hooptop", "trigger ball hoopinside"));
        Assert.Equal(":1", Play.Text("score"));
        int first = spot;
        // Just before the reset the ball is still dynamic; the reset sound and the static body
        // come in the next 0.1 seconds.
        Play.Run("collide ball ground", "wait 2.4");
        Assert.Equal(RigidbodyType2D.Dynamic, ball.bodyType);
        Assert.Contains("sfx ballResetSFX 1", Play.Run("wait 0.1"));
        Assert.Equal(RigidbodyType2D.Static, ball.bodyType);
        Assert.NotEqual(first, spot);
        Assert.Equal(Play.Position("spot" + spot), Play.Position("ball"));
        Assert.True(Play.Find("arrow").activeSelf);
    }

    [Fact]
    public void TheCameraEasesItsXTowardTheFlyingBall()
    {
        Play.Load("basketball");
        Play.Run("wait 0.3", "tap 0 0", "wait 0.5");
        Vector3 camera = Play.Position("Main Camera");

        Play.Run("wait 0.0167");

        float ballX = Play.Position("ball").x;
        // Each step the camera covers 0.98 times FrameTime of the gap to the ball's x; the
        // assertion treats the 0.0167 wait as one step, and the camera's y stays put.
        Assert.Equal(camera.x + (ballX - camera.x) * 0.98f * Program.FrameTime, Play.Position("Main Camera").x, 4);
        Assert.Equal(camera.y, Play.Position("Main Camera").y);
    }

    [Fact]
    public void OnlyAPassThroughTheHoopTopScoresAndEachShotResetsOnce()
    {
        Play.Load("basketball");
        Play.Run("tap 0 0");
        // Rim and hoop-top collisions only play the hit sound, at volumes 0.25 and 0.5.
        Assert.Equal("sfx ballHitSFX 0.25", Play.Run("collide ball baskethoop").Trim());
        Assert.Equal("sfx ballHitSFX 0.5", Play.Run("collide ball hooptop").Trim());
        // Passing the inside trigger without first passing the top trigger does not score.
        Play.Run("trigger ball hoopinside");
        Assert.Equal(":0", Play.Text("score"));

        int first = spot;
        // Two ground hits within one shot give a single reset; a miss keeps the spot and hides one
        // of the five life markers, ball4 first.
        string reset = Play.Run("collide ball ground", "wait 1", "collide ball ground", "wait 2.5");
        Assert.Single(reset.Split('\n'), line => line.StartsWith("sfx ballResetSFX"));
        Assert.Equal(first, spot);
        Assert.False(Play.Find("ball4").activeSelf);
        Assert.True(Play.Find("ball3").activeSelf);

        // A top pass with no inside pass, then an inside pass on the next shot, still scores
        // nothing, so the top pass does not carry across a reset.
        Play.Run("tap 0 0", "trigger ball hooptop", "collide ball ground", "wait 2.5", "tap 0 0", "trigger ball hoopinside");
        Assert.Equal(":0", Play.Text("score"));
    }

    [Fact]
    public void StarsComeAtThreeSixAndTenAndTheFifthMissEndsTheGame()
    {
        Play.Load("basketball");
        // Entry i is the star text after i + 1 scores, so stars come at 3, 6 and 10.
        string[] stars = { "", "", "*", "*", "*", "**", "**", "**", "**", "***" };
        for (int i = 0; i < 10; i++)
        {
            int before = spot;
            Shot(true);
            Assert.Equal(stars[i], Play.Text("info"));
            Assert.NotEqual(before, spot);
        }

        for (int miss = 1; miss < 5; miss++)
        {
            Shot(false);
            // After each of the first four misses, 5 minus the misses life markers remain visible.
            Assert.Equal(5 - miss, Enumerable.Range(0, 5).Count(i => Play.Find("ball" + i).activeSelf));
        }
        Assert.Contains("sfx gameOverSFX 1", Shot(false));

        Assert.Equal("***\n Game Over", Play.Text("info"));
        // Basketball keeps its stars under index 2.
        Assert.Equal(3, GameData.NumStarsGot(2));
        // Once the game is over a tap no longer launches the ball.
        Play.Run("tap 0 0");
        Assert.Equal(RigidbodyType2D.Static, ball.bodyType);
    }
}
