/*
 * Tests SoundManger and the static PlaySound calls: music that loops and fades out, one-shot
 * effects, delayed effects, volume scaling, game sounds read from a Sound object in the scene, and
 * clearing. Playing sounds are found by the clip names of AudioSources under the manager. Each
 * test adds its own manager, which SoundManger.Inst is expected to return.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SoundTests
{
    /// <summary>
    /// A new manager for each test, made as GameScene.RegGameScene makes it.
    /// </summary>
    private static SoundManger NewSoundManger()
    {
        Game.Launch();
        new GameObject().AddComponent<SoundManger>();
        return SoundManger.Inst();
    }

    private static AudioSource[] Playing(SoundManger manager, string clipName)
    {
        return manager.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying && s.clip.name == clipName).ToArray();
    }

    private static TestScene LaunchWithGameSounds()
    {
        Game.Launch();
        GameObject sound = new GameObject("Sound");
        foreach (string clip in new[] { "sound_g_click", "sound_g_gamebg" })
        {
            GameObject child = new GameObject(clip);
            child.transform.SetParent(sound.transform);
            // Clips of 800 samples at 8000 Hz last a tenth of a second. They sit under an object
            // named Sound, which the scene is expected to read and remove on launch.
            child.AddComponent<AudioSource>().clip = AudioClip.Create(clip, 800, 1, 8000, false);
        }
        TestScene scene = TestScene.Launch();
        // Mute is stored across scenes, so it is cleared here to let play calls be heard.
        SoundManger.Inst().SetMute(false);
        return scene;
    }

    [Fact]
    public void MusicPlaysLoopsAndFadesOutForTheNextTrack()
    {
        SoundManger manager = NewSoundManger();
        PlaySound.Play_BKMusic();
        CSoundPlay menuMusic = manager.GetPlayingMusic();
        Assert.Equal("sound_1", menuMusic._audioSource.clip.name);
        Assert.True(menuMusic._audioSource.loop);
        AudioSource menuSource = menuMusic._audioSource;

        PlaySound.Play_FightMusic();
        CSoundPlay fightMusic = manager.GetPlayingMusic();
        Assert.Equal("sound_10", fightMusic._audioSource.clip.name);
        // Asking to load a sound that is already playing is expected to return that instance's id.
        Assert.Equal(fightMusic._instID, manager.PlaySound_load(10));
        float volume = menuSource.volume;
        // One frame must lower the old track's volume while it still plays. Within 30 more frames
        // it stops and its sound info is cleared.
        Player.Frame();
        Assert.True(menuSource.isPlaying && menuSource.volume < volume);
        Game.Frames(30);
        Assert.False(menuSource.isPlaying);
        Assert.Null(menuMusic._soundInfo);

        PlaySound.StopBGM();
        Assert.False(fightMusic._audioSource.isPlaying);
        Assert.Null(manager.GetPlayingMusic());
    }

    [Fact]
    public void EffectsLoadFirstThenPlayOnceAndStop()
    {
        SoundManger manager = NewSoundManger();
        // The first play is expected only to load the effect, with no AudioSource yet. The second
        // plays it once, without looping, and ten frames are enough for it to end.
        PlaySound.Play(PlaySound.SoundType.Ui_Button_one);
        Assert.Empty(manager.GetComponentsInChildren<AudioSource>());
        PlaySound.Play(PlaySound.SoundType.Ui_Button_one);
        AudioSource source = Playing(manager, "sound_103").Single();
        Assert.False(source.loop);
        Game.Frames(10);
        Assert.False(source.isPlaying);

        // Playing again at 0.5 must reuse the same finished source.
        PlaySound.Play(103, 0.5f);
        Assert.Same(source, Playing(manager, "sound_103").Single());
        Assert.Equal(0.5f, source.volume);

        manager.SetMute(true);
        PlaySound.Play(PlaySound.SoundType.Ui_Button_one);
        Assert.Single(Playing(manager, "sound_103"));
        manager.SetMute(false);

        // Stopping by the id PlayTheSound returns must stop only that new instance;
        // StopAllSoundImmediately then stops every one.
        PlaySound.StopSoundImmediately(manager.PlayTheSound(103));
        Assert.Single(Playing(manager, "sound_103"));
        manager.PlayTheSound(103);
        PlaySound.StopAllSoundImmediately();
        Assert.Empty(Playing(manager, "sound_103"));
    }

    [Fact]
    public void DelayedSoundsPlayOnTheFirstFrameAfterTheirTime()
    {
        SoundManger manager = NewSoundManger();
        manager.PeloadSound(103);
        // Preloaded so the delayed plays need no load first. The 100 ms play must start on the
        // frame after 120 ms, and the 400 ms one on the frame after 420 ms.
        PlaySound.Play_delta(PlaySound.SoundType.Ui_Button_one, 400);
        PlaySound.Play_delta(PlaySound.SoundType.Ui_Button_one, 100);
        Player.Frame();
        Assert.Empty(Playing(manager, "sound_103"));
        Thread.Sleep(120);
        Player.Frame();
        Assert.Single(Playing(manager, "sound_103"));
        Thread.Sleep(300);
        Player.Frame();
        Assert.Equal(2, Playing(manager, "sound_103").Length);
    }

    [Fact]
    public void VolumesScaleRunningPlayersByTheirClipVolume()
    {
        SoundManger manager = NewSoundManger();
        // Each sound is played twice because the first call only loads it. A clip volume of 0.8
        // times a sound volume of 0.5 gives 0.4 for the effect, while music stays at 0.8 until the
        // music volume is set.
        PlaySound.Play(103, 0.8f);
        PlaySound.Play(103, 0.8f);
        PlaySound.Play(PlaySound.SoundType.Music_zhujiemian, 0.8f);
        PlaySound.Play(PlaySound.SoundType.Music_zhujiemian, 0.8f);
        AudioSource effect = Playing(manager, "sound_103").Single();
        AudioSource music = Playing(manager, "sound_1").Single();

        manager.SetSoundVolume(0.5f);
        Assert.Equal(0.4f, effect.volume, 4);
        Assert.Equal(0.8f, music.volume, 4);
        manager.SetMusicVolume(0.5f);
        Assert.Equal(0.4f, music.volume, 4);
    }

    [Fact]
    public void GameSoundsAreReadFromTheSceneAndPlayByName()
    {
        TestScene scene = LaunchWithGameSounds();
        SoundManger manager = SoundManger.Inst();
        Assert.Null(GameObject.Find("Sound"));
        // A nonzero id means the named game sound played.
        Assert.NotEqual(0, PlaySound.Play(1, "click"));
        AudioSource click = Playing(manager, "sound_g_click").Single();
        Assert.False(click.loop);

        manager.SetMusicVolume(0.5f);
        PlaySound.Play_BKMusic();
        Player.Frame();
        // Setting the music volume must leave the click effect at 1.
        Assert.Equal(1f, click.volume);
        AudioSource numbered = manager.GetPlayingMusic()._audioSource;
        // Starting the looped game music must fade out the numbered background track, as a new
        // numbered track does.
        PlaySound.Play(1, "gamebg", true);
        AudioSource gameMusic = Playing(manager, "sound_g_gamebg").Single();
        Assert.True(gameMusic.loop);
        float volume = numbered.volume;
        Player.Frame();
        Assert.True(numbered.volume < volume);
        Game.Frames(30);
        Assert.False(numbered.isPlaying);

        manager.PauseMusic(true);
        Assert.False(gameMusic.isPlaying);
        Game.Frames(3);
        manager.PauseMusic(false);
        // Pausing and resuming must keep the same source rather than start a new one.
        Assert.Same(gameMusic, Playing(manager, "sound_g_gamebg").Single());
        Object.DestroyImmediate(scene.gameObject);
    }

    [Fact]
    public void ClearDropsOnlyUnlockedNumberedSounds()
    {
        TestScene scene = LaunchWithGameSounds();
        SoundManger manager = SoundManger.Inst();
        PlaySound.Play_BKMusic();
        PlaySound.Play_FightMusic();
        manager.PlayTheSound(103);

        // After Clear, sound 10, played as fight music, can no longer be played, while 1, 103 and
        // the named click still can.
        manager.Clear();
        Assert.Equal(0, manager.PlayTheSound(10));
        Assert.NotEqual(0, manager.PlayTheSound(1));
        Assert.NotEqual(0, manager.PlayTheSound(103));
        Assert.NotEqual(0, PlaySound.Play(1, "click"));

        manager.ClearGameSound();
        Assert.DoesNotContain(manager.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        Object.DestroyImmediate(scene.gameObject);
    }
}
