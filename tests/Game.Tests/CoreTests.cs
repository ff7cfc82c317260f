/*
 * Exercises core pieces on the simulated engine: device-family checks, a scrolling background
 * tile, a manager's second counter and a sprite animator. Each test builds its GameObjects by
 * hand, sets their public fields, then advances time with Engine.RunSeconds and asserts on
 * positions, counters or the shown sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>
    /// Aspect ratios: 1024/768 ≈ 1.33 counts as iPad only, 960/640 = 1.5 as iPhone 4 only, and
    /// 1280/720 ≈ 1.78 as neither.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, true, false)]
    [InlineData(960, 640, false, true)]
    [InlineData(1280, 720, false, false)]
    public void DeviceFamilyComesFromTheAspectRatio(int width, int height, bool ipad, bool iphone4)
    {
        Screen.width = width;
        Screen.height = height;
        Assert.Equal(ipad, DeviceOptions.IsIpad());
        Assert.Equal(iphone4, DeviceOptions.IsIphone4());
        // Sets the screen back to 1280 by 720 so later tests don't inherit the size set above.
        Screen.width = 1280;
        Screen.height = 720;
    }

    [Fact]
    public void BackgroundTileSlidesLeftAndWrapsAtItsWidth()
    {
        GameObject tile = new GameObject("Tile");
        tile.transform.localPosition = new Vector3(3f, 1f, 0f);
        WorldBackground background = tile.AddComponent<WorldBackground>();
        background.MoveSpeed = 2f;
        background.tileWidth = 10f;

        // At 2 units a second, 3 s moves the tile 6 left: 3 - 6 = -3. Three more seconds reach -9,
        // and the expected 1 is -9 plus the tile width 10, so the tile has wrapped forward once
        // while its y stays at 1.
        Engine.RunSeconds(3f);
        Assert.Equal(-3f, tile.transform.localPosition.x, 1);
        Engine.RunSeconds(3f);
        Assert.Equal(1f, tile.transform.localPosition.x, 1);
        Assert.Equal(1f, tile.transform.localPosition.y);
    }

    class CountingManager : BaseManager
    {
        public int Seconds { get { return SecondsCounter; } }
    }

    [Fact]
    public void ManagerCountsWholeSecondsOnlyWhileActiveAndNotPaused()
    {
        // Only the director's GamePaused flag is used here; its object is made inactive before the
        // component is added.
        GameObject directorObject = new GameObject("GameDirector");
        directorObject.SetActive(false);
        GameDirector director = directorObject.AddComponent<GameDirector>();
        CountingManager manager = new GameObject("Manager").AddComponent<CountingManager>();
        manager.Init(director);

        Engine.RunSeconds(2f);
        Assert.Equal(0, manager.Seconds);
        manager.Run();
        // Counting starts at Run: 3.5 s yields 3 because only whole seconds count, and the paused
        // 2 s and the 2 s after End add nothing.
        Engine.RunSeconds(3.5f);
        Assert.Equal(3, manager.Seconds);
        director.GamePaused = true;
        Engine.RunSeconds(2f);
        Assert.Equal(3, manager.Seconds);
        director.GamePaused = false;
        manager.End();
        Engine.RunSeconds(2f);
        Assert.Equal(3, manager.Seconds);
        Assert.True(manager.IsDone);
    }

    [Fact]
    public void SpritesAnimatorStepsFramesAndHoldsTheFirstForTheLoopDelay()
    {
        GameObject go = new GameObject("Animated");
        go.SetActive(false);
        Image image = go.AddComponent<Image>();
        SpritesAnimator animator = go.AddComponent<SpritesAnimator>();
        animator.imagesToAnimate = new[] { new Sprite("a"), new Sprite("b"), new Sprite("c") };
        animator.targetFps = 10;
        animator.loopMode = true;
        animator.loopDelay = 1f;
        go.SetActive(true);

        // At 10 fps a frame lasts 0.1 s: 'a' at 0.11 s, 'b' at 0.21 s, 'c' at 0.31 s, back to 'a'
        // by 0.81 s, which is then held through the 1 s loop delay, so 'b' shows again only by
        // 1.51 s.
        Engine.RunSeconds(0.11f);
        Assert.Equal("a", image.sprite.name);
        Engine.RunSeconds(0.1f);
        Assert.Equal("b", image.sprite.name);
        Engine.RunSeconds(0.1f);
        Assert.Equal("c", image.sprite.name);
        Engine.RunSeconds(0.5f);
        Assert.Equal("a", image.sprite.name);
        Engine.RunSeconds(0.7f);
        Assert.Equal("b", image.sprite.name);

        // Enabled again mid-loop, it starts over at one frame a tick.
        go.SetActive(false);
        go.SetActive(true);
        Engine.RunSeconds(0.15f);
        Assert.Equal("a", image.sprite.name);
        Engine.RunSeconds(0.1f);
        Assert.Equal("b", image.sprite.name);
    }
}
