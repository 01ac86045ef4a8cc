using System.Collections.Generic;
using Dranonor;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

// The stand-in's state is static, like Unity's: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays Unity's part for the tests: the content catalog, the scene's objects and its frames.
static class Host
{
    public static void Frames(int count, float delta = 0.25f)
    {
        for (int i = 0; i < count; i++) Time.Step(delta);
    }

    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    public static N_AudioManager Audio(params (string key, Object asset)[] catalog)
    {
        Addressables.Catalog.Clear();
        Addressables.Catalog.AddRange(catalog);
        return new GameObject("Audio").AddComponent<N_AudioManager>();
    }

    // The sources of one manager: 0 BGM, 1 BGS, 2 SE, 3 ME, 4 voice.
    public static AudioSource[] Sources(int manager) => N_AudioManager.Instance.transform.GetChild(manager).gameObject.GetComponents<AudioSource>();

    public static List<AudioSource> Playing(int manager) => new List<AudioSource>(Sources(manager)).FindAll(s => s.isPlaying);
}
