/*
 * Calls MobileController.GetSwipes and PlayerMovement.CheckSwipe straight, with no frame run,
 * after Touches has set Input.touches by hand, so each call sees only the fingers set just before
 * it. One MobileController lasts through a test, so a Began step can fix where a finger started
 * for the later steps. The kill scores come from Score.Get on a Player added to a bare object
 * carrying the case's tag.
 */
using UnityEngine;
using Xunit;

// The scene and Input are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the jobs rest on that need no scene: swipe directions, their moves, and kill scores.
public class RulesTests
{
    /// <summary>
    /// xUnit makes a new class instance per test, so each test starts with a fresh
    /// MobileController.
    /// </summary>
    readonly MobileController mobile = new MobileController();

    public RulesTests()
    {
        Scene.Clear();
    }

    static void Touches(params (TouchPhase phase, float x, float y)[] fingers)
    {
        Input.Clear();
        foreach (var finger in fingers)
            Input.touches.Add(new Touch { phase = finger.phase, position = new Vector2(finger.x, finger.y), fingerId = Input.touchCount });
    }

    [Theory]
    [InlineData(10, 100, new[] { Swipe.Up })]
    [InlineData(-10, -100, new[] { Swipe.Down })]
    [InlineData(100, 40, new[] { Swipe.Right })]
    [InlineData(-100, 0, new[] { Swipe.Left })]
    [InlineData(100, 100, new Swipe[0])]
    public void SwipeWithinThirtyDegreesOfAnAxisGivesThatDirectionAndADiagonalNone(float dx, float dy, Swipe[] expected)
    {
        // (100, 40) lies about 22 degrees off the x axis, so Right; (100, 100) lies 45 off both
        // axes, so none.
        Touches((TouchPhase.Began, 50, 50));
        Assert.Empty(mobile.GetSwipes());
        Touches((TouchPhase.Moved, 50 + dx, 50 + dy));
        Assert.Equal(expected, mobile.GetSwipes());
    }

    [Fact]
    public void SwipeIsMeasuredFromWhereTheFingerBegan()
    {
        Touches((TouchPhase.Began, 0, 0));
        mobile.GetSwipes();
        Touches((TouchPhase.Moved, 0, 100));
        Assert.Equal(new[] { Swipe.Up }, mobile.GetSwipes());
        // Still Up though the finger has not moved since, as its start stays at (0, 0).
        Touches((TouchPhase.Stationary, 0, 100));
        Assert.Equal(new[] { Swipe.Up }, mobile.GetSwipes());
    }

    [Fact]
    public void SecondFingerKeepsItsOwnStartAndLandsFirstWhenTheFirstGivesNone()
    {
        Touches((TouchPhase.Began, 0, 0), (TouchPhase.Began, 500, 500));
        mobile.GetSwipes();
        Touches((TouchPhase.Stationary, 0, 0), (TouchPhase.Moved, 500, 400));
        Assert.Equal(new[] { Swipe.Down }, mobile.GetSwipes());
        // The remaining touch now sits at index 0 but keeps fingerId 1, and its start at (500,
        // 500) still counts.
        Input.touches.RemoveAt(0);
        Assert.Equal(new[] { Swipe.Down }, mobile.GetSwipes());
    }

    [Fact]
    public void CheckSwipeFillsTheFirstFingersSlotsForOneSwipeAndBothForTwo()
    {
        var movement = new PlayerMovement();
        Touches((TouchPhase.Began, 0, 0), (TouchPhase.Began, 0, 0));
        movement.CheckSwipe();
        Touches((TouchPhase.Moved, -100, 0));
        // A left swipe of the only finger gives -.25 in the second slot; down and right give -1 in
        // the first and .25 in the fourth.
        Assert.Equal(new[] { 0, -.25f, 0, 0 }, movement.CheckSwipe());
        Touches((TouchPhase.Moved, 0, -100), (TouchPhase.Moved, 100, 0));
        Assert.Equal(new[] { -1, 0, 0, .25f }, movement.CheckSwipe());
    }

    [Theory]
    [InlineData("Player", -2)]
    [InlineData("Enemy", 1)]
    [InlineData("Boss", 100)]
    [InlineData("Untagged", 0)]
    public void KillScoreFollowsTheVictimsTag(string tag, int score)
    {
        Player victim = new GameObject("Victim") { tag = tag }.AddComponent<Player>();
        Assert.Equal(score, Score.Get(victim));
    }
}
