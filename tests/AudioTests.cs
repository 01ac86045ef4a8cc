/*
 * Drives the audio system through Host, which fills the addressable catalog, builds an
 * N_AudioManager and advances frames of 0.25 s each. The tests check how it starts up and what
 * each of its five managers does. For BGM they cover playing by address, fades, stop and resume,
 * and loop points. They also cover SE duplicate limits, voice IDs, release of loaded clips on
 * destroy, and the play options. The expected volumes are products of the requested volume,
 * MasterVolume and 0.7, the level these tests expect at defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dranonor;
using Dranonor.Audio;
using Dranonor.AudioManager;
using Script.Addressable;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// Builds a loop table with a single entry for the named clip, with the start and end in
    /// seconds.
    /// </summary>
    static BgmLoopScrObj Loops(string clipName, float start, float end)
    {
        var loops = ScriptableObject.CreateInstance<BgmLoopScrObj>();
        loops.loopDatas.Add(new BGMLoop { name = clipName, loopStartTime = start, loopEndTime = end });
        return loops;
    }

    [Fact]
    public void AudioSystemComesUpWithFiveManagersAndTheLoopSettings()
    {
        var loops = Loops("BGM", 2, 6);
        // Host.Audio clears the catalog and fills it before creating the manager, so every address
        // the test needs must be passed here.
        var manager = Host.Audio((ResPath.Audio.Bgm._BGM, Host.Clip("BGM", 10)), (ResPath.Audio.Bgm._BgmLoopScrObj, loops));

        Assert.Same(manager, N_AudioManager.Instance);
        // Each of the five managers owns one child object; Host.Sources indexes them 0 BGM, 1 BGS,
        // 2 SE, 3 ME, 4 voice.
        Assert.Equal(5, manager.transform.childCount);
        Assert.True(AddressableAsset.Exist(ResPath.Audio.Bgm._BGM));
        // Assert.Same checks that LoopSetting exposes the very list from the loaded asset.
        Assert.Same(loops.loopDatas, manager.LoopSetting.BGMLoops);

        // Each manager's ColUpdate notices the end of its own clip.
        var ended = new List<string>();
        manager.BgmManager.Play(Host.Clip("a", 0.5f), new BgmManager.PlayParam { LoopFlg = false, StopAction = () => ended.Add("bgm") });
        manager.BgsManager.Play(Host.Clip("b", 0.5f), new BgsManager.PlayParam { LoopFlg = false, StopAction = () => ended.Add("bgs") });
        manager.SeManager.Play(Host.Clip("c", 0.5f), new SeManager.PlayParam { StopAction = () => ended.Add("se") });
        manager.MeManager.Play(Host.Clip("d", 0.5f), new MeManager.PlayParam { StopAction = () => ended.Add("me") });
        manager.VoiceManager.Play(Host.Clip("e", 0.5f), new VoiceManager.PlayParam { ID = "v", StopAction = () => ended.Add("voice") });
        // Four frames are 1 s, past the end of every 0.5 s clip, so each stop action should have
        // run by now in the order the assertion lists.
        Host.Frames(4);
        Assert.Equal(new[] { "bgm", "bgs", "se", "me", "voice" }, ended);
    }

    [Fact]
    public void BgmPlaysByAddressOnceThenFromTheKeepAndANewBgmReplacesTheOld()
    {
        var clip = Host.Clip("BGM", 10);
        var manager = Host.Audio((ResPath.Audio.Bgm._BGM, clip));

        manager.BgmManager.Play(ResPath.Audio.Bgm._BGM);
        Host.Frames(2);
        // Two frames later the same address is played again; the clip comes from
        // AddressableAudioKeep and playback restarts at 0.
        manager.BgmManager.Play(ResPath.Audio.Bgm._BGM);
        Assert.Same(clip, manager.AddressableAudioKeep[ResPath.Audio.Bgm._BGM]);
        var playing = Assert.Single(Host.Playing(0));
        Assert.Same(clip, playing.clip);
        Assert.Equal(0f, playing.time);

        var other = Host.Clip("Other", 10);
        // A second BGM replaces the first on the same source, so `playing` now carries the new
        // clip and its fade-in.
        manager.BgmManager.Play(other, new BgmManager.PlayParam { FadeInTime = 1 });
        Assert.Same(other, Assert.Single(Host.Playing(0)).clip);
        Host.Frames(2);
        // After 0.5 s of the 1 s fade the volume sits part way to 0.7; after 1.5 s in all it has
        // reached 0.7.
        Assert.InRange(playing.volume, 0.1f, 0.6f);
        Host.Frames(4);
        Assert.Equal(0.7f, playing.volume, 3);
    }

    [Fact]
    public void BgmStopFadesOutKeepingTheClipAndRePlaySaveAndStopDel()
    {
        var manager = Host.Audio();
        var clip = Host.Clip("BGM", 10);
        manager.BgmManager.Play(clip);
        var source = Host.Sources(0)[0];

        // A 1 s fade-out still plays at 0.5 s and has stopped by 1.5 s, but the clip stays on the
        // source, so RePlay can resume it.
        manager.BgmManager.Stop(new BgmManager.StopParam { FadeOutTime = 1 });
        Host.Frames(2);
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.1f, 0.6f);
        Host.Frames(4);
        Assert.False(source.isPlaying);
        Assert.Same(clip, source.clip);
        manager.BgmManager.RePlay();
        Assert.True(source.isPlaying);

        Host.Frames(4);
        // Save records the position, 1 s after the four frames since RePlay; StopDel then clears
        // the clip, and RePlaySave restores clip, time and full volume.
        manager.BgmManager.Save();
        manager.BgmManager.StopDel();
        Assert.Null(source.clip);
        manager.BgmManager.RePlaySave();
        var resumed = Assert.Single(Host.Playing(0));
        Assert.Same(clip, resumed.clip);
        Assert.Equal(1f, resumed.time);
        Assert.Equal(0.7f, resumed.volume, 3);
    }

    [Fact]
    public void BgmAtAnUnknownAddressLogsAndPlaysNothing()
    {
        var manager = Host.Audio();
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured so the log can be checked, and it is restored in finally so
        // later tests print normally.
        Console.SetOut(log);
        try { manager.BgmManager.Play("Audio/Bgm/None"); }
        finally { Console.SetOut(console); }

        // The message expected when an address is absent from the catalog.
        Assert.Contains("該当ファイルが存在しません", log.ToString());
        Assert.Empty(Host.Playing(0));
    }

    [Fact]
    public void BgmJumpsBackToTheLoopStartAtTheLoopEnd()
    {
        Host.Audio((ResPath.Audio.Bgm._BGM, Host.Clip("BGM", 10)), (ResPath.Audio.Bgm._BgmLoopScrObj, Loops("BGM", 2, 6)));
        N_AudioManager.Instance.BgmManager.Play(ResPath.Audio.Bgm._BGM);
        var source = Host.Sources(0)[0];
        var times = new List<float>();
        for (int i = 0; i < 40; i++)
        {
            Host.Frames(1);
            times.Add(source.time);
        }

        // Each frame adds 0.25 s, so after 24 frames the time is exactly 6, the loop end. The next
        // frame reaches 6.25, and the 0.25 overshoot carries past the loop start, giving 2.25.
        Assert.Equal(6f, times[23]);
        Assert.Equal(2.25f, times[24]);
        Assert.All(times, t => Assert.True(t <= 6f));
    }

    [Fact]
    public void BgsLoopsChangesVolumeStopsRePlaysAndStopDels()
    {
        var manager = Host.Audio();
        var clip = Host.Clip("Rain", 1);
        manager.BgsManager.Play(clip);
        var source = Assert.Single(Host.Playing(1));
        // MasterVolume is set after Play but still counts: 0.5 × 0.5 × 0.7 = 0.175.
        manager.MasterVolume = 0.5f;
        Assert.True(source.loop);
        manager.BgsManager.VolumeChange(volume: 0.5f);
        Assert.Equal(0.175f, source.volume, 3);

        manager.BgsManager.Stop(new BgsManager.StopParam { FadeOutTime = 0.5f });
        Host.Frames(4);
        Assert.Empty(Host.Playing(1));
        manager.BgsManager.RePlay();
        Assert.Same(clip, Assert.Single(Host.Playing(1)).clip);
        // StopDel fades out and then clears the clip, so the later RePlay has nothing to play.
        manager.BgsManager.StopDel(new BgsManager.StopParam { FadeOutTime = 0.5f });
        Host.Frames(4);
        Assert.Null(source.clip);
        manager.BgsManager.RePlay();
        Assert.Empty(Host.Playing(1));
    }

    [Fact]
    public void SePlaysSeveralAtOnceAndRewindsTheFurthestPastTheDuplicateCount()
    {
        var manager = Host.Audio();
        var shot = Host.Clip("Shot", 5);
        // Three plays one frame apart leave the first copy at 0.75 s, the furthest along.
        for (int i = 0; i < 3; i++)
        {
            manager.SeManager.Play(shot);
            Host.Frames(1);
        }
        var first = Host.Sources(2)[0];
        Assert.Equal(0.75f, first.time);
        // A fourth play of the same clip reuses the first copy and rewinds it to 0, keeping three
        // copies; "Step" takes another source, making four.
        manager.SeManager.Play(shot);
        manager.SeManager.Play(Host.Clip("Step", 5));

        Assert.Equal(3, Host.Playing(2).FindAll(s => s.clip == shot).Count);
        Assert.Equal(4, Host.Playing(2).Count);
        Assert.Equal(0f, first.time);

        manager.SeManager.Stop(new SeManager.StopParam { FadeOutTime = 0.25f });
        Host.Frames(2);
        Assert.Empty(Host.Playing(2));
        manager.SeManager.RePlay();
        Assert.Equal(4, Host.Playing(2).Count);
        // Without a fade StopDel stops every SE source at once and clears each clip.
        manager.SeManager.StopDel();
        Assert.Empty(Host.Playing(2));
        Assert.All(Host.Sources(2), s => Assert.Null(s.clip));
    }

    [Fact]
    public void MePlaysAndStopsWithNoArgument()
    {
        var manager = Host.Audio();
        manager.MeManager.Play(Host.Clip("Fanfare", 5));
        Assert.Single(Host.Playing(3));
        // With no argument Stop ends the ME immediately, with no frames needed.
        manager.MeManager.Stop();
        Assert.Empty(Host.Playing(3));
    }

    [Fact]
    public void VoicesPlayUnderIdsChangeVolumeByIdAndStopWithNoArgument()
    {
        var manager = Host.Audio();
        manager.VoiceManager.Play(Host.Clip("Hello", 5), new VoiceManager.PlayParam { ID = "hero" });
        manager.VoiceManager.Play(Host.Clip("Bye", 5), new VoiceManager.PlayParam { ID = "villain" });
        Assert.Equal("Hello", manager.VoiceManager.GetPlayName("hero"));
        // An ID with no voice gives an empty name rather than failing.
        Assert.Equal("", manager.VoiceManager.GetPlayName("nobody"));
        manager.VoiceManager.VolumeChange("villain", 0.5f);
        // Only the villain's voice changes: 0.5 × 0.7 = 0.35.
        Assert.Equal(0.35f, Host.Playing(4).Find(s => s.clip.name == "Bye").volume, 3);
        manager.VoiceManager.Stop();
        Assert.Empty(Host.Playing(4));
        // Stop frees the IDs as well, so the earlier ID no longer has a name.
        Assert.Equal("", manager.VoiceManager.GetPlayName("hero"));

        // Every source holds an ID: the next voice takes one over.
        foreach (var id in new[] { "a", "b", "c", "d" })
            manager.VoiceManager.Play(Host.Clip(id, 5), new VoiceManager.PlayParam { ID = id });
        Assert.Equal("d", manager.VoiceManager.GetPlayName("d"));
    }

    [Fact]
    public void DestroyingTheAudioManagerReleasesEveryLoadedClip()
    {
        var manager = Host.Audio((ResPath.Audio.Bgm._BGM, Host.Clip("BGM", 10)), ("Audio/Se/Shot", Host.Clip("Shot", 1)));
        manager.BgmManager.Play(ResPath.Audio.Bgm._BGM);
        manager.SeManager.Play("Audio/Se/Shot");
        int releases = Addressables.ReleaseCount;
        UnityEngine.Object.Destroy(manager.gameObject);

        // The two addresses loaded above give exactly two releases, and both bookkeeping
        // collections end empty.
        Assert.Equal(releases + 2, Addressables.ReleaseCount);
        Assert.Empty(manager.AddressableAudioKeep);
        Assert.Empty(manager.AddressableReleaseActions);
    }

    [Fact]
    public void PlayOptionsSetVolumePitchStartTimeTimeScaleAndCallStopActionOnce()
    {
        var manager = Host.Audio();
        manager.SeManager.Play(Host.Clip("Long", 10), new SeManager.PlayParam { Volume = 0.5f, Pitch = 2, StartTime = 1 });
        var source = Assert.Single(Host.Playing(2));
        Assert.Equal(0.35f, source.volume, 3);
        Host.Frames(2);
        // With pitch 2 and a start at 1 s, two frames of 0.25 s move the time to 1 + 0.5 × 2 = 2.
        Assert.Equal(2f, source.time);

        int stops = 0;
        manager.SeManager.Play(Host.Clip("Short", 1), new SeManager.PlayParam { TimeScaleFlg = true, StopAction = () => stops++ });
        var scaled = Host.Playing(2).Find(s => s.clip.name == "Short");
        // Time.timeScale is static, so the finally block restores it for later tests.
        Time.timeScale = 0.5f;
        try
        {
            Host.Frames(1);
            // TimeScaleFlg makes the pitch follow Time.timeScale.
            Assert.Equal(0.5f, scaled.pitch);
            Host.Frames(12);
        }
        finally { Time.timeScale = 1; }
        Assert.False(scaled.isPlaying);
        // The 1 s clip ends during these frames, and the stop action runs a single time even
        // though updates keep running.
        Assert.Equal(1, stops);
    }
}
