/*
 * Tests the scene phases. A MainScene sets up MainPhase and forwards its update to the phase. A
 * ScenePhaseManager runs each phase's in and out coroutines, keeps a sub-phase in the phase's own
 * manager and relays the three update calls through both levels.
 */
using System.Collections;
using System.Collections.Generic;
using Dranonor.Phase;
using Script.Main;
using Script.Main.Phase;
using UnityEngine;
using Xunit;

public class PhaseTests
{
    /// <summary>
    /// Logs every callback under its name so the order of calls can be checked.
    /// </summary>
    class LoggedPhase : AScenePhase
    {
        public LoggedPhase(List<string> log, string name)
        {
            PhaseFixedUpdateAction = () => log.Add(name + " fixed");
            PhaseUpdateAction = () => log.Add(name + " update");
            PhaseLateUpdateAction = () => log.Add(name + " late");
            PhaseInAction = Logged(log, name + " in");
            PhaseOutAction = Logged(log, name + " out");
        }

        static IEnumerator Logged(List<string> log, string entry)
        {
            log.Add(entry);
            // Each coroutine ends right after logging, so a single frame completes a phase change.
            yield break;
        }
    }

    [Fact]
    public void MainSceneEntersMainPhaseAndHandsItsUpdateOn()
    {
        var scene = new GameObject("MainScene").AddComponent<MainScene>();
        Host.Frames(2);
        var phase = Assert.IsType<MainPhase>(scene.ScenePhaseManager.Phase);
        int updates = 0;
        phase.PhaseUpdateAction = () => updates++;
        Host.Frames(1);
        Assert.Equal(1, updates);
    }

    [Fact]
    public void PhasesChangeEndWithTheirSubPhaseUpdateOnceAFrameAndExit()
    {
        var manager = new ScenePhaseManager(new GameObject("Scene").AddComponent<MonoBehaviour>());
        var log = new List<string>();
        var outer = new LoggedPhase(log, "outer");
        manager.CngPhase(outer);
        Host.Frames(1);
        outer.ScenePhaseManager.CngPhase(new LoggedPhase(log, "inner"));
        Host.Frames(1);
        // Changing to the phase that is already current logs nothing.
        manager.CngPhase(outer);
        Host.Frames(1);
        Assert.Equal(new[] { "outer in", "inner in" }, log);

        log.Clear();
        manager.FixedUpdate();
        manager.Update();
        manager.LateUpdate();
        Assert.Equal(new[] { "outer fixed", "inner fixed", "outer update", "inner update", "outer late", "inner late" }, log);

        log.Clear();
        manager.CngPhase(new LoggedPhase(log, "next"));
        Host.Frames(1);
        // The sub-phase leaves before its parent, and the next phase enters only after both have
        // left.
        Assert.Equal(new[] { "inner out", "outer out", "next in" }, log);
        manager.ExitPhase();
        Host.Frames(1);
        // ExitPhase runs the out coroutine and leaves no current phase.
        Assert.Null(manager.Phase);
        Assert.Equal("next out", log[3]);
    }
}
