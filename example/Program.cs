// Plays Unity's part for the main scene through the stand-in in stubs/: fills the address catalog as a
// built game holds it, creates the scene's GameObjects, runs its frames and prints what the scene holds.
using System;
using Dranonor;
using Dranonor.Audio;
using Michsky.UI.ModernUIPack;
using Script.Main;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;

var loops = ScriptableObject.CreateInstance<BgmLoopScrObj>();
loops.loopDatas.Add(new BGMLoop { name = "BGM", loopStartTime = 2, loopEndTime = 6 });
// 8 * 44100 samples at 44100 Hz make an 8-second clip, so the loop's 2 to 6 seconds lie inside it.
Addressables.Catalog.Add((ResPath.Audio.Bgm._BGM, AudioClip.Create("BGM", 8 * 44100, 2, 44100, false)));
// The catalog is filled before any GameObject exists, because the stubs answer each load at once
// from what the catalog holds at that moment.
Addressables.Catalog.Add((ResPath.Audio.Bgm._BgmLoopScrObj, loops));

// The GameObject is active, so AddComponent runs Awake on the spot, and Instance is set before the
// lookup below.
new GameObject("AudioManager").AddComponent<N_AudioManager>();
var scene = new GameObject("MainScene").AddComponent<MainScene>();
var button = new GameObject("PlayButton").AddComponent<ButtonManagerBasic>();
button.normalText = new GameObject("Text").AddComponent<TextMeshProUGUI>();
button.normalText.transform.SetParent(button.transform);
button.rippleParent = new GameObject("Ripples");
button.rippleParent.transform.SetParent(button.transform);
button.rippleShape = new Sprite();
button.soundSource = button.gameObject.AddComponent<AudioSource>();
button.buttonText = "Play BGM";
button.clickEvent.AddListener(() => N_AudioManager.Instance.BgmManager.Play(ResPath.Audio.Bgm._BGM));

var bgm = N_AudioManager.Instance.transform.GetChild(0).gameObject.GetComponent<AudioSource>();
void Print(string step) => Console.WriteLine($"{step,-9} phase: {scene.ScenePhaseManager?.Phase?.GetType().Name ?? "none",-9} button: {button.normalText.text}  ripples: {button.rippleParent.transform.childCount}  "
    + $"bgm: {(bgm.clip == null ? "none" : bgm.clip.name)} time {bgm.time:0.0} volume {bgm.volume:0.00}");

for (int frame = 1; frame <= 2; frame++) { Time.Step(0.5f); Print("frame " + frame); }
button.OnPointerEnter(new PointerEventData());
Print("hover");
Input.mousePosition = new Vector3(40, 12, 0);
button.OnPointerDown(new PointerEventData());
Print("press");
// The stubs' Button has no pointer handling of its own, so the click is raised by invoking onClick
// directly.
button.buttonVar.onClick.Invoke();
Print("click");
// Sixteen half-second frames play 8 seconds after the click, the clip's whole length.
for (int frame = 3; frame <= 18; frame++) { Time.Step(0.5f); Print("frame " + frame); }
