/*
 * Wraps one AudioSource as a playback slot: AudioManagement gives it a clip, an ID and parameters
 * through Play, and each frame Update is called on it. Volume is normally computed as MyVolume ×
 * ManagerVolume × the global master volume, except while a DOTween fade controls the source, when
 * the setters only store values. Update applies time-scaled pitch and loop points, and runs
 * StopAction once when playback stops at time 0.
 */
#region using
using System;
using UnityEngine;
using DG.Tweening;
using Dranonor.Audio.Param;
#endregion using
namespace Dranonor.Class.Audio {
	//オーディオコンポーネント クラス
	public class AudioComponent {
		//ID
		public string ID="";
		//削除フラグ
		public bool IsDelFlg;
		//オーディオスース
		public AudioSource audioSource;
		//停止時の実行Action
		public Action StopAction;
		//再生正味の引数
		private PlayParam _playParam;
		//自身のボリューム
		private float _myVolume=1f;
		//マネージャーのボリューム
		private float _managerVolume=0.7f;
		//以前のFihishedフラグ
		private bool _befFihished;
		//フェードフラグ
		private bool _isFading;
		//コンストラクタ
		public AudioComponent(AudioSource audioSource) {
			this.audioSource=audioSource;
		}
		//再生する
		public void Play(PlayParam playParam,AudioClip audioClip) {
			//ID取得
			_playParam   =playParam;
			ID           =_playParam.ID;
			//クリップ設定
			audioSource.clip=audioClip;
			//ボリューム設定
			MyVolume        =_playParam.Volume;
			//ループ再生フラグ設定
			audioSource.loop=_playParam.LoopFlg;
			//開始地点取得
			audioSource.time=_playParam.StartTime;
			//停止時実行Action取得
			StopAction      =_playParam.StopAction;
			//再生開始
			audioSource.Play();

			//フェードイン処理
			if(_playParam.FadeInTime>0) {
				FadeIn(_playParam.FadeInTime);
			}
		}
		//自身のボリューム
		public float MyVolume {
			get {
				return _myVolume;
			}
			set {
				_myVolume=value;
				//マネージャーのボリュームもあわせて適用する
				ManagerVolume=_managerVolume;
			}
		}
		//マネージャーのボリューム
		public float ManagerVolume {
			get {
				return _managerVolume;
			}
			set {
				_managerVolume=value;
				//フェード中は無視
				if(_isFading) {
					return;
				}
				// Example: MyVolume 0.5 and ManagerVolume 0.7 with a master of 1 give 0.35. This
				// step is skipped while fading so a running tween is not overridden; FadeReset
				// applies the value afterwards.
				audioSource.volume=_myVolume*_managerVolume*N_AudioManager.Instance.MasterVolume;
			}
		}
		//再生が完了しているかフラグ
		public bool IsFihished {
			// This relies on time being 0 and the source not playing, so a source that was never
			// started also counts as finished.
			get {
				//再生開始位置にいるし再生していなかったら完了してる
				return audioSource.time==0 && !audioSource.isPlaying;
			}
		}
		//Update文
		public void Update() {
			//再生正味の引数が無かったら処理かえす
			if(_playParam==null) {
				return;
			}
			//TimeScaleに影響を受けるなら速度をかえる
			if(_playParam.TimeScaleFlg) {
				audioSource.pitch=_playParam.Pitch*Time.timeScale;
			}
			//ループ設定用の処理
			if(N_AudioManager.Instance.LoopSetting!=null) {
				N_AudioManager.Instance.LoopSetting.AudioLoopSetting(audioSource);
			}
			//再生が完了している場合
			if(!_befFihished && IsFihished && StopAction!=null) {
				// This runs only on the frame IsFihished turns true, and then clears StopAction so
				// it runs once per Play.
				StopAction?.Invoke();
				StopAction=null;
			}
			_befFihished=IsFihished;
		}
		//フェードしているかフラグ
		public bool IsFading {
			get {
				return _isFading;
			}
		}
		//フェードイン
		public void FadeIn(float fadeTime) {
			// The fade starts from silence and tweens to the full computed volume; _isFading stays
			// true until onComplete, so a DOKill before completion leaves it set until FadeReset
			// clears it.
			audioSource.volume=0;
			//マネージャーと自身のボリュームとマスターボリュームを掛け合わせる
			var volume=_managerVolume*_myVolume*N_AudioManager.Instance.MasterVolume;
			//フェード中に設定
			_isFading=true;
			//存在するTweenを止める
			audioSource.DOKill();
			//フェード開始
			audioSource.DOFade(volume,fadeTime).onComplete = () => {
				//フェード完了
				_isFading = false;
			};
		}
		//フェードアウト
		public void FadeOut(float fadeTime) {
			//クリップが無かったら処理かえす
			if(audioSource.clip==null) {
				return;
			}
			//フェード中に設定
			_isFading=true;
			//存在するTweenを止める
			audioSource.DOKill();
			//フェード開始
			audioSource.DOFade(0,fadeTime).onComplete = () => {
				//フェード完了
				_isFading = false;
				//再生を止める
				audioSource.Stop();
				//削除フラグが立っていたらクリップも外す
				if(IsDelFlg) {
					audioSource.clip=null;
				}
			};
		}
		//フェードを初期化する
		public void FadeReset() {
			//フェード中フラグ設定
			_isFading=false;
			//存在するTweenを止める
			audioSource.DOKill();
			//マネージャーと自身のボリュームとマスターボリュームを掛け合わせる
			audioSource.volume=_managerVolume*_myVolume*N_AudioManager.Instance.MasterVolume;
		}
	}
}
