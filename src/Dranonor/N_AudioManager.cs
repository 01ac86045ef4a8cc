/*
 * Builds five audio channels on wake (BGM, BGS, SE, ME and voice). Each channel is an
 * AudioManagement on a new GameObject parented to this transform, and its update coroutine runs on
 * this manager. It then initialises the address system and loads the BGM loop table from it. On
 * destroy it runs every stored release action and clears the clip cache.
 */
#region using
using System;
using System.Collections.Generic;
using UnityEngine;
using Script.Addressable;
using Dranonor.Audio;
using Dranonor.AudioManager;
using Dranonor.Class.Audio;
#endregion using
namespace Dranonor {
	//オーディオマネージャー クラス
	public class N_AudioManager : Singleton_MonoBehaviour<N_AudioManager> {
		//ループ設定
		public LoopSetting LoopSetting;
		//マスターボリューム
		public float MasterVolume=1f;
		//同じオーディオを同時に鳴らせる数
		public int DuplicateAudioCount=3;
		//読み込んだオーディオの保持
		public Dictionary<string,AudioClip> AddressableAudioKeep=new Dictionary<string,AudioClip>();
		//読み込んだオーディオの解放Action
		public List<Action> AddressableReleaseActions=new List<Action>();
		//BGM管理
		public BgmManager BgmManager{get;private set;}
		//BGS管理
		public BgsManager BgsManager{get;private set;}
		//SE管理
		public SeManager SeManager{get;private set;}
		//ME管理
		public MeManager MeManager{get;private set;}
		//ボイス管理
		public VoiceManager VoiceManager{get;private set;}
		//起動時
		protected override void Awake() {
			// Sets Instance first. An override of Awake must call this, or Instance stays null.
			base.Awake();
			//ID付きで鳴らす管理はIDの無いAudioSourceを残すため2つ以上持つ
			BgmManager  =new BgmManager(CreateAudioManagement("Bgm",2));
			BgsManager  =new BgsManager(CreateAudioManagement("Bgs",2));
			SeManager   =new SeManager(CreateAudioManagement("Se",8));
			MeManager   =new MeManager(CreateAudioManagement("Me",2));
			VoiceManager=new VoiceManager(CreateAudioManagement("Voice",4));
			//アドレスを初期化してBGMループ設定を読み込む
			AddressableAsset.Initialize(()=>{
				// LoopSetting stays null until this callback runs.
				AddressableAsset<BgmLoopScrObj>.LoadAsync(ResPath.Audio.Bgm._BgmLoopScrObj,(result,data)=>{
					LoopSetting=new LoopSetting(){BGMLoops=result.loopDatas};
				});
			});
		}
		//子のGameObjectにオーディオ管理を作り更新を開始する
		private AudioManagement CreateAudioManagement(string name,int sourceCount) {
			var audioManagement=new AudioManagement(new GameObject(name),sourceCount);
			audioManagement.SetParent(transform);
			// The coroutine is started on this MonoBehaviour, so it belongs to the manager and
			// stops when the manager is destroyed.
			StartCoroutine(audioManagement.ColUpdate());
			return audioManagement;
		}
		//破棄時に読み込んだオーディオを解放する
		private void OnDestroy() {
			foreach(Action releaseAction in AddressableReleaseActions) {
				releaseAction();
			}
			// Cleared after the loop so that each release action runs only once, even if OnDestroy
			// came again.
			AddressableReleaseActions.Clear();
			AddressableAudioKeep.Clear();
		}
	}
}
