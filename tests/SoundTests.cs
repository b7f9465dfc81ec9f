/*
 * Checks the sound manager that Scene.CreateSoundManager builds. It covers 2D effects routed to a
 * named mixer group and stopped by clip, and 3D effects placed at a point and made fully spatial.
 * It also covers looping music that keeps one source, volumes read back after the engine is reset
 * twice, and a pooled source rebuilt after it is destroyed. Each test makes its own manager and
 * reaches it either through the returned reference or through SoundManager.Instance.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// U1: sound effects, music, stopping, volumes kept in PlayerPrefs, and the pool's upkeep.
/// </summary>
public class SoundTests : GameTest
{
    /// <summary>
    /// Builds a one-second clip whose name the assertions later compare against, such as the music
    /// source's clip name.
    /// </summary>
    private static AudioClip Clip(string _name)
    {
        AudioClip clip = new AudioClip(_name, 1f);
        return clip;
    }

    [Fact]
    public void PlaysEffectsOnTheirMixerGroupAndStopsThem()
    {
        SoundManager manager = Scene.CreateSoundManager();
        Engine.Frame(0.1f);
        AudioClip click = Clip("Click");

        AudioSource ui = SoundManager.Instance.Play2DSound(click, SoundManager.SoundMangerAudiomixers.UI_GENERAL);
        AudioSource world = SoundManager.Instance.Play3DSound(Clip("Hammer"), new Vector3(1, 2, 3));

        Assert.True(ui.isPlaying);
        Assert.Equal("UI_GENERAL", ui.outputAudioMixerGroup.name);
        Assert.Equal(0f, ui.spatialBlend);
        Assert.Equal(1f, world.spatialBlend);
        Assert.Equal(new Vector3(1, 2, 3), world.transform.position);

        // Stop is given the click clip and null, so only the source playing that clip must stop;
        // the hammer source keeps playing.
        manager.Stop(click, null);
        Assert.False(ui.isPlaying);
        Assert.True(world.isPlaying);
    }

    [Fact]
    public void MusicSwitchesOnlyOnAnotherClip()
    {
        Scene.CreateSoundManager();
        AudioSource music = SoundManager.Instance.PlayMusic(Clip("City"));
        Assert.True(music.loop);
        Assert.Equal("MUSIC", music.outputAudioMixerGroup.name);

        // A second PlayMusic call with a different clip must return the very same source, now
        // pointed at the new clip.
        Assert.Same(music, SoundManager.Instance.PlayMusic(Clip("Arena")));
        Assert.Equal("Arena", music.clip.name);
    }

    [Fact]
    public void VolumesAreKeptAcrossTwoRestarts()
    {
        SoundManager manager = Scene.CreateSoundManager();
        manager.SetVolume(0.8f);
        // Only the master volume is saved explicitly; the music volume is just set, so it must
        // persist without a save call.
        manager.SaveMasterVolume();
        manager.SetMusicVolume(0.5f);

        SoundManager restarted = manager;
        // Two reset-and-recreate rounds: the second manager must read values that the first
        // reloaded manager only loaded. persistentDataPath is set again after each Reset so every
        // new manager uses the same save directory.
        for (int i = 0; i < 2; i++)
        {
            Engine.Reset();
            Application.persistentDataPath = SaveDir;
            restarted = Scene.CreateSoundManager();
        }
        Assert.Equal(0.8f, restarted.masterVolume);
        Assert.Equal(0.5f, restarted.GetMusicVolume());
    }

    [Fact]
    public void DestroyedPooledSourceIsRenewed()
    {
        SoundManager manager = Scene.CreateSoundManager();
        AudioSource played = manager.Play2DSound(Clip("Click"));
        string name = played.name;
        // The true argument counts inactive children as well, so idle pooled sources are included.
        int before = manager.GetComponentsInChildren<AudioNotifyOnDestroy>(true).Length;

        Object.DestroyImmediate(played.gameObject);

        AudioNotifyOnDestroy[] after = manager.GetComponentsInChildren<AudioNotifyOnDestroy>(true);
        Assert.Equal(before, after.Length);
        // The pool is back to its old size, and the last child found carries the destroyed
        // source's name.
        Assert.Equal(name, after[after.Length - 1].name);
    }
}
