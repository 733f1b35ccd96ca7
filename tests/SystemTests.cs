/*
 * Checks the services the game relies on once Start has run a frame: sound channels, pooled
 * effects, the FPS counter, pause, scene reload, screenshots, timed destruction, the prefs helper
 * and game info. Timing checks count frames at about sixty per second, as the FPS test expects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SystemTests
{
    [Fact]
    public void Sound_ChannelsFreeUpFadeToSilenceAndStop()
    {
        Start();
        Run("1");
        SoundManager sound = SoundManager.instance;
        SoundBank bank = SoundBank.instance;
        // PlayClip returns the channel it used, or -1 when every channel is busy. A second later
        // the short clip has ended and dropItem reuses its channel.
        int channel = sound.PlayClip(bank.takeItem);
        Assert.True(sound.IsClipSounding(bank.takeItem));
        Run("60");
        Assert.False(sound.IsClipSounding(bank.takeItem));
        Assert.Equal(channel, sound.PlayClip(bank.dropItem));

        // Looping explosions fill every free channel until -1 comes back; stopping them frees
        // channels again.
        while (sound.PlayClip(bank.explosion, true) >= 0) { }
        Assert.Equal(-1, sound.PlayClip(bank.putItem));
        sound.StopClip(bank.explosion);
        Assert.False(sound.IsClipSounding(bank.explosion));
        Assert.NotEqual(-1, sound.PlayClip(bank.putItem));

        AudioSource music = sound.sources.First(s => s.clip == bank.musicB);
        // Fades musicB to 0 over one second: half a second in its volume is between 0.3 and 0.7,
        // and once the fade ends the source stops.
        sound.SetVolume(bank.musicB, 0, 1);
        Run("30");
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Run("40");
        Assert.False(music.isPlaying);

        int ambient = sound.PlayClip(bank.ambientA, true);
        // A paused clip no longer sounds, and its channel goes to the next clip.
        sound.PauseClip(bank.ambientA);
        Assert.False(sound.IsClipSounding(bank.ambientA));
        Assert.Equal(ambient, sound.PlayClip(bank.ambientB));

        // With sound off, PlaySound returns -1.
        GameManager.instance.isSoundOn = false;
        Assert.Equal(-1, sound.PlaySound(bank.putItem, false, 1));
    }

    [Fact]
    public void Effects_PoolsHandOutTakeBackAndGrow()
    {
        Start();
        Run("1");
        FXManager fx = FXManager.instance;
        var pool = fx.fxDictionary[FX_TYPE.SMOKE];
        // A one-shot takes one pooled object, has the Effects sorting layer by the next frame, and
        // is back in the pool, inactive, within 90 frames.
        FXSettings smoke = fx.PlayOneShot(FX_TYPE.SMOKE, new Vector3(1, 2, 0));
        Assert.Equal(1, pool.UsedObjects());
        Run("1");
        Assert.Equal("Effects", smoke.GetComponent<Renderer>().sortingLayerName);
        Run("90");
        Assert.Equal(0, pool.UsedObjects());
        Assert.False(smoke.gameObject.activeSelf);

        fx.Play(FX_TYPE.SMOKE);
        fx.Play(FX_TYPE.SMOKE);
        // StopWithType leaves one of the two plays in use; Setup returns all of them.
        fx.StopWithType(FX_TYPE.SMOKE);
        Assert.Equal(1, pool.UsedObjects());
        fx.Setup();
        Assert.Equal(0, pool.UsedObjects());

        // Six plays of one type give six distinct objects, so the pool grows as needed; the child
        // count checks the total under the manager.
        var taken = Enumerable.Range(0, 6).Select(i => fx.Play(FX_TYPE.ITEM_COMPLETED)).ToList();
        Assert.Equal(6, taken.Distinct().Count());
        Assert.Equal(11, fx.transform.childCount);
    }

    [Fact]
    public void Effects_DelayedTimedAndStoppedOnesReturnToThePool()
    {
        Start();
        Run("1");
        FXManager fx = FXManager.instance;
        var pool = fx.fxDictionary[FX_TYPE.SMOKE];
        // The delayed play takes no object until its half second passes, while the timed one is
        // used at once: one in use, two after 40 frames, one after the delayed smoke ends, none
        // after two seconds.
        fx.PlayDelayed(FX_TYPE.SMOKE, Vector3.zero, 0.5f);
        fx.PlayDuringTime(FX_TYPE.SMOKE, Vector3.zero, 2);
        Assert.Equal(1, pool.UsedObjects());
        Run("40");
        Assert.Equal(2, pool.UsedObjects());
        Run("70");
        Assert.Equal(1, pool.UsedObjects());
        Run("30");
        Assert.Equal(0, pool.UsedObjects());

        // Both StopAtEnd and Stop hand the object back at once.
        fx.StopAtEnd(fx.Play(FX_TYPE.SMOKE));
        fx.Stop(fx.Play(FX_TYPE.SMOKE));
        Assert.Equal(0, pool.UsedObjects());
    }

    [Fact]
    public void UpdateManager_FeedsTheFPSCounter()
    {
        Start();
        Run("60");
        // Sixty frames give a reading between 58 and 63.
        Assert.InRange(Object.FindObjectsOfType<FPSCounter>()[0].fps, 58, 63);
    }

    [Fact]
    public void Pause_FreezesTheClockUntilResumed()
    {
        Round();
        // DoPause toggles: the first call freezes gameTime for sixty frames, the second lets it
        // fall by about a second.
        GameManager.instance.DoPause();
        float time = Director.gameTime;
        Run("60");
        Assert.Equal(time, Director.gameTime);
        GameManager.instance.DoPause();
        Run("60");
        Assert.True(Director.gameTime < time - 0.9f);
    }

    [Fact]
    public void Reload_RKeepsOnlyTheKeptObjects()
    {
        Start();
        Run("1");
        MenuDirector menu = GameManager.instance.menuDirector;
        GameManager manager = GameManager.instance;
        // The R key reloads the scene. Objects with DontDestroyOnLoad and the GameManager survive,
        // plain objects and the old menu director are destroyed, and a new menu director appears.
        var kept = new GameObject("kept").AddComponent<DontDestroyOnLoad>();
        var doomed = new GameObject("doomed");
        Run("1 R");
        Assert.True(menu == null && doomed == null);
        Assert.True(kept && GameManager.instance == manager);
        Assert.True(GameManager.instance.menuDirector);
    }

    [Fact]
    public void Screenshot_CapturaWritesNumberedFiles()
    {
        Start();
        // Each Captura run writes the next numbered file in the working directory; the test
        // deletes both afterwards.
        Run("menu Captura");
        Run("menu Captura");
        Assert.True(File.Exists("Screenshot_00.png") && File.Exists("Screenshot_01.png"));
        File.Delete("Screenshot_00.png");
        File.Delete("Screenshot_01.png");
    }

    [Fact]
    public void DestroyInTime_DestroysAfterScaledTime()
    {
        Start();
        var timed = new GameObject("timed").AddComponent<DestroyInTime>();
        // One second of scaled time keeps the object alive after 50 frames and destroys it by 70.
        timed.timeToDestroy = 1;
        Run("50");
        Assert.True(timed);
        Run("20");
        Assert.True(timed == null);
    }

    [Fact]
    public void PlayerPrefsX_BoolsAndDefaults()
    {
        // Needs no Start. A fresh temp file has no keys, so defaults come back, and a key stored
        // as a float reads as false through GetBool.
        PlayerPrefs.path = Path.GetTempFileName();
        Assert.True(PlayerPrefsX.GetBool("b", true));
        PlayerPrefsX.SetBool("b", false);
        Assert.False(PlayerPrefsX.GetBool("b", true));
        PlayerPrefsX.SetFloat("f", 2);
        Assert.False(PlayerPrefsX.GetBool("f"));
        Assert.Equal(7, PlayerPrefsX.GetInt("i", 7));
        Assert.Equal("s", PlayerPrefsX.GetString("s", "s"));
    }

    [Fact]
    public void GameInfo_NamesGamesAfterTheirIcons()
    {
        Start();
        Run("1");
        GameInfo info = GameManager.instance.gameInfo;
        // The names must match the icon names, in order.
        Assert.Equal(info.gameIcons.Select(icon => icon.name), info.gameNames);
    }
}
