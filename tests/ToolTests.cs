/*
 * Tests shared tools: the object pool, the addressable loading helpers, a state machine behaviour
 * that forwards animator events, DataRow and DataTable extensions, deep copy, string and path
 * helpers, and the generated path tables. The addressable tests fill Addressables.Catalog
 * directly. They reset private static state through reflection so that each test starts
 * uninitialised.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Dranonor.Extensions;
using Dranonor.Utillity;
using ObdaNia.Pool;
using Script.Addressable;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Counts Initialize calls so the tests can see when the pool initialises an object.
    /// </summary>
    public class Pooled : PoolMonoBehaviour
    {
        public int initializeCount;
        public override void Initialize() => initializeCount++;
    }

    [Fact]
    public void PoolHandsOutReusesAndReleasesItsOwnClonesOnly()
    {
        var root = new GameObject("Root").transform;
        var origin = new GameObject("Origin").AddComponent<Pooled>();
        var pool = new PoolObject<Pooled>(origin, root);

        var clone = pool.Get();
        Assert.NotSame(origin, clone);
        Assert.Same(root, clone.transform.parent);
        Assert.Equal(1, clone.initializeCount);
        // PoolCount counts the objects that are handed out, so it returns to 0 after Release.
        Assert.Equal(1, pool.PoolCount);
        int released = 0;
        clone.OnReleaseAction = () => released += clone.gameObject.activeSelf ? 10 : 1;
        pool.Release(clone);
        // A result of 1 rather than 10 shows the object is deactivated before OnReleaseAction
        // runs.
        Assert.Equal(1, released);
        Assert.Equal(0, pool.PoolCount);

        Assert.Same(clone, pool.Get());
        Assert.Equal(2, clone.initializeCount);
        UnityEngine.Object.Destroy(clone.gameObject);
        // A destroyed clone is skipped and a fresh clone is made instead.
        var fresh = pool.Get();
        Assert.NotSame(clone, fresh);
        Assert.Equal(1, pool.PoolCount);
        // Releasing an object the pool did not create throws.
        Assert.Throws<Exception>(() => pool.Release(origin));

        bool stopped = false;
        fresh.onParticleSystemStoppedAction = () => stopped = true;
        fresh.gameObject.SendMessage("OnParticleSystemStopped");
        Assert.True(stopped);
    }

    // As at a fresh start of the game, before anything has initialised the catalog.
    static void Uninitialise()
    {
        // These static flags outlast a test, so they are reset to the state before any
        // initialisation.
        typeof(AddressableAsset).GetProperty("IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(AddressableAsset).GetField("_initializeWait", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void AddressablesInitialiseAsACoroutineOrWithACallbackAndExistStripsSpaces()
    {
        Addressables.Catalog.Clear();
        Addressables.Catalog.Add(("UI/MyIcon", new Sprite()));
        Uninitialise();
        // Exist throws with this message until the catalog has been initialised.
        var exception = Assert.Throws<Exception>(() => AddressableAsset.Exist("UI/MyIcon"));
        Assert.Equal("初期化してください", exception.Message);

        new GameObject("Loader").AddComponent<MonoBehaviour>().StartCoroutine(AddressableAsset.Initialize());
        // The space is removed before lookup, so "UI/My Icon" matches "UI/MyIcon".
        Assert.True(AddressableAsset.Exist("UI/My Icon"));
        Assert.False(AddressableAsset.Exist("UI/Other"));

        Uninitialise();
        bool called = false;
        AddressableAsset.Initialize(() => called = true);
        Assert.True(called);
        Assert.True(AddressableAsset.Exist("UI/MyIcon"));
    }

    [Fact]
    public void AddressablesLoadOneAssetALabelAndTheSpritesOfOneAddress()
    {
        var clip = Host.Clip("BGM", 1);
        Sprite first = new Sprite(), second = new Sprite();
        Addressables.Catalog.Clear();
        Addressables.Catalog.AddRange(new (string, UnityEngine.Object)[] { ("Audio/BGM", clip), ("Icons", first), ("Icons", second) });

        AudioClip loaded = null;
        var load = AddressableAsset<AudioClip>.LoadAsync("Audio/BGM", (result, data) => loaded = result);
        Assert.Same(clip, loaded);
        Assert.Same(clip, load.Result);
        // keepWaiting is false once the load has finished, and releaseAction releases the handle
        // exactly once.
        Assert.False(load.keepWaiting);
        int releases = Addressables.ReleaseCount;
        load.releaseAction();
        Assert.Equal(releases + 1, Addressables.ReleaseCount);

        bool failed = false;
        var missing = AddressableAsset<AudioClip>.LoadAsync("Audio/None", (result, data) => loaded = null, () => failed = true);
        // A missing address calls the failure callback and leaves Result null.
        Assert.True(failed);
        Assert.Null(missing.Result);
        Assert.False(missing.keepWaiting);

        IList<Sprite> labelled = null, sheet = null;
        AddressableAssets<Sprite>.LoadAssetsAsync("Icons", (result, data) => labelled = result);
        AddressableAsset.LoadMultipleSprite("Icons", result => sheet = result);
        // Both entries under "Icons" arrive in catalog order, through the label loader and through
        // LoadMultipleSprite alike.
        Assert.Equal(new[] { first, second }, labelled);
        Assert.Equal(new[] { first, second }, sheet);
    }

    [Fact]
    public void StateMachineEventsReachTheirDelegatesAndTheEndOnlyAtTheEndOfANonLoopingClip()
    {
        var behaviour = ScriptableObject.CreateInstance<NStateMachineBehaviour>();
        var animator = new GameObject("Animator").AddComponent<Animator>();
        var seen = new List<string>();
        behaviour.OnStateEnterEvent = (a, s, l) => seen.Add("enter");
        behaviour.OnStateExitEvent = (a, s, l) => seen.Add("exit");
        behaviour.OnStateUpdateEvent = (a, s, l) => seen.Add("update");
        behaviour.OnStateMoveEvent = (a, s, l) => seen.Add("move");
        behaviour.OnStateIKEvent = (a, s, l) => seen.Add("ik");
        behaviour.OnStateEndEvent = (a, s, l) => seen.Add("end " + s.normalizedTime);

        behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        behaviour.OnStateMove(animator, new AnimatorStateInfo(), 0);
        behaviour.OnStateIK(animator, new AnimatorStateInfo(), 0);
        behaviour.OnStateExit(animator, new AnimatorStateInfo(), 0);
        Assert.Equal(new[] { "enter", "move", "ik", "exit" }, seen);

        seen.Clear();
        // With no current clips, a finished state raises only the update event.
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1 }, 0);
        animator.currentClips = new AnimatorClipInfo[1];
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
        // The end event is skipped while a clip loops and for times below 1.
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1, loop = true }, 0);
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1 }, 0);
        // After firing once, end stays silent at 1.5; OnStateEnter below resets it, so it fires
        // again.
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1.5f }, 0);
        Assert.Equal(new[] { "update", "update", "update", "update", "end 1", "update" }, seen);
        seen.Clear();
        behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        behaviour.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1 }, 0);
        Assert.Equal(new[] { "enter", "update", "end 1" }, seen);
    }

    /// <summary>
    /// The text field is private and has no setter, so a matching Text checks that DeepCopy copies
    /// private fields too.
    /// </summary>
    class Record
    {
        public int Number;
        private string text;
        public Record() { }
        public Record(string text) { this.text = text; }
        public string Text => text;
    }

    /// <summary>
    /// Checks that DeepCopy keeps the derived type and its own fields.
    /// </summary>
    class Tagged : Record { public string Tag; }

    [Fact]
    public void DataExtensionsReadRowsWriteTablesCopyAndSplit()
    {
        var table = new DataTable();
        foreach (var column in new[] { "int", "float", "bool", "text" }) table.Columns.Add(column);
        var row = table.Rows.Add("12", "1.5", "On", "abc");
        table.Rows.Add("x", "y", "0", "");

        Assert.Equal(12, row.GetDataInt("int"));
        Assert.Equal(1.5f, row.GetDataFloat("float"));
        // "On" reads as true; the second row's values cannot be parsed and fall back to 0, 0 and
        // false.
        Assert.True(row.GetDataBool("bool"));
        Assert.Equal("abc", row.GetDataString("text"));
        var bad = table.Rows[1];
        Assert.Equal(0, bad.GetDataInt("int"));
        Assert.Equal(0f, bad.GetDataFloat("float"));
        Assert.False(bad.GetDataBool("bool"));
        // A column that does not exist also gives the default value instead of throwing.
        Assert.Equal(0, row.GetDataInt("none"));
        Assert.Equal(0f, row.GetDataFloat("none"));
        Assert.False(row.GetDataBool("none"));
        Assert.Equal("", row.GetDataString("none"));
        // Each cell is followed by a tab and each row by a newline.
        Assert.Equal("12\t1.5\tOn\tabc\t" + Environment.NewLine + "x\ty\t0\t\t" + Environment.NewLine, table.CheckTextData());

        var original = new Record("kept") { Number = 3 };
        var copy = original.DeepCopy();
        Assert.NotSame(original, copy);
        Assert.Equal(3, copy.Number);
        Assert.Equal("kept", copy.Text);
        Record tagged = new Tagged { Tag = "t" };
        Assert.Equal("t", Assert.IsType<Tagged>(tagged.DeepCopy()).Tag);

        // The empty piece between the two adjacent separators is kept.
        Assert.Equal(new[] { "a", "b", "", "c" }, "a::b::::c".StrSplit("::"));
        string absolute = "Assets/MyAssets/BGM.ogg".AssetsToAbsolutePath();
        // The leading "Assets" is replaced by dataPath, and every slash becomes a backslash;
        // AbsoluteToAssetsPath reverses both steps.
        Assert.Equal(Application.dataPath.Replace("/", "\\") + "\\MyAssets\\BGM.ogg", absolute);
        Assert.Equal("Assets/MyAssets/BGM.ogg", absolute.AbsoluteToAssetsPath());
    }

    [Fact]
    public void PathTablesListThePathsTheyDeclare()
    {
        Assert.Equal(new[] { "resouces" }, ResPath.GetList());
        // GetList gives only the paths a class declares itself, while ResPath_Paths.Paths lists
        // those of every nested class together.
        Assert.Equal(new[] { "Audio/Bgm/BGM", "Audio/Bgm/BgmLoopScrObj", "Audio/Bgm/LoopSetting" }, ResPath.Audio.Bgm.GetList());
        Assert.Equal(new[] { "Audio/Bgm/BGM", "Audio/Bgm/BgmLoopScrObj", "Audio/Bgm/LoopSetting", "resouces" }, ResPath_Paths.Paths);
        Assert.Empty(ResPath.Audio.GetList());
        Assert.Empty(PrefabPath.GetList());
        Assert.Empty(FadeImgPath.GetList());
    }
}
