// One test a job, through the example's levels and the stand-in's frame loop, as the start drives them.
// The scripts keep their state in statics, so these run one after another, each from build index 0.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Example;

public class Jobs
{
    static string Form => player.GetComponent<SpriteRenderer>().sprite.name;
    static string Scene => SceneManager.GetActiveScene().name;

    public Jobs() => Begin();

    /// <summary>
    /// Each line runs its count of frames, one if no word is a number, with its keys held, so an
    /// empty line is one frame with nothing held.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (var line in lines) Run(line);
    }

    [Fact]
    public void RightArrowHeldOneSecondMovesFive()
    {
        // Fifty frames of 0.02 s make one second, so at moveSpeed 5 the player ends five units
        // right, and the ten idle frames must leave it there.
        Play("50 RightArrow", "10");
        Assert.Equal(5, player.transform.position.x, 3);
    }

    [Fact]
    public void SpaceCyclesFormsAndSkipsOneThatTheWallBlocks()
    {
        foreach (var (form, width) in new[] { ("Status2", 2f), ("Status3", 0.5f), ("Status1", 1f), ("Status2", 2f) })
        {
            // The empty line releases Space, so the next line's Space is a new key down.
            Play("Space", "");
            Assert.Equal((form, width), (Form, player.GetComponent<PolygonCollider2D>().size.x));
        }
        var tall = player.GetComponent<CharacterController>().statusTrigger[2].GetComponent<NextStatusDetec>();
        // The wall gap spans y -0.6 to 0.6 while form 3's detector is 2 high, so once the wall
        // reaches the player the tall detector overlaps a wall piece.
        Play("270", "6 UpArrow");
        Assert.True(tall.isStatueDetec);
        // From Status2, Space skips the blocked Status3 and lands on Status1.
        Play("6 DownArrow", "Space");
        Assert.Equal("Status1", Form);
        Play("", "Space", "100");
        Assert.False(tall.isStatueDetec);
        Play("Space");
        Assert.Equal("Status3", Form);
    }

    [Fact]
    public void ShiftDoublesTheScrollAndBansChange()
    {
        float start = map.transform.position.x;
        Play("50");
        float slow = start - map.transform.position.x;
        Play("LeftShift");
        start = map.transform.position.x;
        // Space held through all fifty frames counts as down only in the first, when shift is
        // already held from the frame before.
        Play("50 LeftShift Space");
        Assert.Equal(2 * slow, start - map.transform.position.x, 3);
        Assert.Equal("Status1", Form);
    }

    [Fact]
    public void ManagersZoneBansChange()
    {
        // The manager's trigger strip spans y 4 to 5 across x -9 to 9.
        Play("40 UpArrow", "Space", "4 DownArrow", "Space");
        Assert.Equal("Status1", Form);
        Play("40 DownArrow", "Space");
        Assert.Equal("Status2", Form);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeRunsTimeAgain()
    {
        foreach (var close in new[] { "Escape", "Resume" })
        {
            Play("Escape", "10");
            Assert.Equal((true, 1f), (menu.activeSelf, Time.timeScale));
            Play("5");
            float x = map.transform.position.x;
            Play("50");
            // At timeScale 0, deltaTime is 0 and FixedUpdate is skipped, so the map stays put.
            Assert.Equal((0f, x), (Time.timeScale, map.transform.position.x));
            Play(close, "10");
            Assert.Equal((true, 1f), (menu.activeSelf, Time.timeScale));
            Play("5");
            Assert.False(menu.activeSelf);
        }
        Play("Pause");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void QuitEndsPlay()
    {
        Play("Quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void EdgeReloadsTheLevelAfterOneSecondOfPlay()
    {
        // The hundred paused frames must not count toward the second of play, and thirty-five
        // frames after Resume are too few to reload.
        Play("Space", "85 LeftArrow", "Pause", "100", "Resume", "35");
        Assert.True(player.transform.position.x < -8);
        Play("20");
        Assert.Equal(("Level1", new Vector2(0, 0), "Status1"), (Scene, player.transform.position, Form));
    }

    [Fact]
    public void FinishLoadsTheNextLevelAfterOneSecond()
    {
        foreach (var (now, next) in new[] { ("Level1", "Level2"), ("Level2", "Level1") })
        {
            Play("560");
            Assert.Equal(now, Scene);
            Play("50");
            Assert.Equal(next, Scene);
        }
    }
}
