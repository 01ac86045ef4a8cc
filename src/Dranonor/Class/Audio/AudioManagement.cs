/*
 * Owns a fixed pool of AudioSource slots on one GameObject and routes play, resume, stop, delete
 * and volume requests to them by ID. Clips come from a shared cache on N_AudioManager, or are
 * loaded through Addressables and then cached. PlayAudioClip limits duplicates of the same clip,
 * picks a slot by ID or in round-robin order, and hands the parameters to AudioComponent.Play.
 * ColUpdate is the coroutine that calls each slot's Update every frame.
 */
#region using
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Script.Addressable;
using Dranonor.Audio.Param;
#endregion using
namespace Dranonor.Class.Audio {
	//オーディオ管理 クラス
	public class AudioManagement {
		//GameObject
		public GameObject GameObject{get;}
		//カウンター
		private int _counter;
		//再生中、フェード中のAudioSource
		private List<AudioComponent> _audioComponents;
		//ループ設定 クラス
		public LoopSetting loopSetting;
		//マネージャーのボリューム
		private float _volume=0.7f;
		//再生データをセーブしているクラス
		private SaveAudioData _saveAudioData;
		//コンストラクタ
		public AudioManagement(GameObject gameObject,int souceCount) {
			//GameObject取得
			GameObject=gameObject;
			//初期化
			_audioComponents=new List<AudioComponent>();
			//AudioSource追加
			for(int i=0;i<souceCount;i++) {
				var audioCom=new AudioComponent(gameObject.AddComponent<AudioSource>());
				_audioComponents.Add(audioCom);
			}
		}
		//マネージャーのボリューム
		public float Volume {
			set {
				_volume=value;
				// Pushes the new manager volume into each slot; slots that are fading store it and
				// apply it on their next FadeReset.
				foreach(AudioComponent audioComponent in _audioComponents) {
					audioComponent.ManagerVolume=_volume;
				}
			}
			get {
				return _volume;
			}
		}
		//親を設定
		public void SetParent(Transform transform) {
			GameObject.transform.SetParent(transform);
		}
		//再生
		public void Play(string audioPath,PlayParam playParam) {
			//オーディオ情報取得
			if(N_AudioManager.Instance.AddressableAudioKeep.ContainsKey(audioPath)) {
				//保持しているオーディオがあったらそれを使う
				PlayAudioClip(N_AudioManager.Instance.AddressableAudioKeep[audioPath],playParam);
			}else if(AddressableAsset.Exist(audioPath)) {
				//オーディオを取得し再生
				AddressableAsset<AudioClip>.LoadAsync(audioPath,(result,data)=>{
					// When the load succeeds, the clip plays first and is then cached under its
					// path, and its release action is added to AddressableReleaseActions; later
					// calls take the cache branch above.
					PlayAudioClip(result,playParam);
					N_AudioManager.Instance.AddressableAudioKeep[audioPath]=result;
					N_AudioManager.Instance.AddressableReleaseActions.Add(data.releaseAction);
				},()=>{
					Debug.Log("AudioPlay：再生失敗:"+audioPath);
				});
			}else{
				Debug.Log("該当ファイルが存在しません：パス："+audioPath);
			}
		}
		//IDからボリュームを変更
		public void VolumeChangeID(string id,float volume) {
			var audioCom=GetAudioComponent(id);
			if(audioCom==null) {
				return;
			}
			audioCom.MyVolume=volume;
		}
		//IDからAudioSourceを取得
		public AudioComponent GetAudioComponent(string id) {
			return _audioComponents.FirstOrDefault(x => x.ID==id);
		}
		//再生
		public void PlayAudioClip(AudioClip audioClip,PlayParam playParam) {
			//既に鳴っている同じAudioがある場合はDuplicateAudioCount数以上鳴らないようにする
			List<AudioComponent> existSameAudios = _audioComponents.Where(x => x.audioSource.clip != null).Where(x => x.audioSource.isPlaying).Where(x => x.audioSource.clip.name == audioClip.name).ToList();
			//既に鳴っている同じAudioの数がN_AudioManager.Instance.DuplicateAudioCount以上の場合
			if(existSameAudios.Count >= N_AudioManager.Instance.DuplicateAudioCount) {
				//時間が一番先のAudioを冒頭に戻す
				existSameAudios.OrderByDescending(x => x.audioSource.time).ToList()[0].audioSource.time = 0;
				// Example: with DuplicateAudioCount 2 and two copies playing at 3.1 s and 0.4 s,
				// the 3.1 s copy restarts from 0. Returning early means playParam is not used at
				// all, so the ID, volume, pitch and StopAction do not change.
				return;
			}
			//一周してもIDの無いAudioSourceが無ければ_counter位置を使う
			for(int i=0;i<_audioComponents.Count;i++) {
				//_counter位置のパラメーターにIDが無かったら抜ける
				if(_audioComponents[_counter].ID=="") {
					// Scans at most one full lap from _counter for a slot with an empty ID; Stop
					// and Del do not reset ID, so once every slot has played something the lap
					// ends back at the starting _counter and that slot is overwritten.
					break;
				}
				//カウンターを増やす
				_counter++;
				//要素数以上になったら0に
				if(_audioComponents.Count<=_counter) {
					_counter=0;
				}
			}
			//インデックス
			int index=_counter;
			//IDで指定があるならそこで再生
			if(playParam.ID!="") {
				// A non-empty ID overrides the round-robin choice with the first slot already
				// carrying that ID, so BGM or BGS replaces its own track; an ID no slot has yet
				// keeps the round-robin slot.
				for(int i=0;i<_audioComponents.Count;i++) {
					if(_audioComponents[i].ID==playParam.ID) {
						index=i;
						break;
					}
				}
			}
			//ボリュームをリセットする
			_audioComponents[index].FadeReset();
			//フェードインを行う
			if(playParam.FadeInTime!=0) {
				_audioComponents[index].FadeIn(playParam.FadeInTime);
			}else {
				_audioComponents[index].audioSource.volume=_volume;
			}
			//再生速度変更
			_audioComponents[index].audioSource.pitch=playParam.Pitch;
			//ボリュームをリセットする
			_audioComponents[index].FadeReset();
			//再生
			_audioComponents[index].Play(playParam,audioClip);

			//カウンターを増やす
			_counter++;
			//要素数以上になったら0に
			if(_audioComponents.Count<=_counter) {
				// _counter advances after every play, even one placed by ID, so the next free-slot
				// scan starts past this index.
				_counter=0;
			}
		}
		//再開
		public void RePlay(RePlayParam rePlayParam) {
			foreach(AudioComponent audioComponent in _audioComponents) {
				//IDで指定があり、
				//IDが違うならスルー
				if(rePlayParam.ID!="" && audioComponent.ID!=rePlayParam.ID) {
					// An empty ID resumes every slot; slots in the middle of a fade are skipped,
					// so a running fade-out is not cut short.
					continue;
				}
				//フェード中ならスルー
				if(audioComponent.IsFading) {
					continue;
				}
				//ボリュームをリセットする
				audioComponent.FadeReset();
				//フェードインを行う
				if(rePlayParam.FadeInTime!=0) {
					audioComponent.FadeIn(rePlayParam.FadeInTime);
				}else {
					audioComponent.audioSource.volume=_volume;
				}
				//ボリューム
				audioComponent.MyVolume=rePlayParam.MyVolume;
				//再開
				audioComponent.audioSource.Play();
			}
		}
		//セーブ
		public void SaveAudio(string id) {
			// Only one snapshot is kept: a new save replaces the old one, and an unknown ID logs
			// an error and leaves the old snapshot in place.
			if(id=="") {
				return;
			}
			//IDから対象の再生しているオーディオを取得
			var audioCom=_audioComponents.FirstOrDefault(x => x.ID==id);
			if(audioCom!=null) {
				_saveAudioData=new SaveAudioData(audioCom);
			}else{
				Debug.LogError("SaveAudioできるIDのAudioが存在しませんでした。");
			}
		}
		//セーブしているオーディオを再生
		public void PlaySaveAudio(float fadeInTime=0f) {
			if(_saveAudioData==null) {
				Debug.LogError("SaveAudioData が NULLです。※再生失敗");
				return;
			}
			// The snapshot restores ID, volume, pitch, loop flag and position but not StopAction;
			// it is cleared after use, so a second call logs an error.
			var playParam=_saveAudioData.PlayParam;
			playParam.FadeInTime=fadeInTime;
			PlayAudioClip(_saveAudioData.Clip,playParam);
			_saveAudioData=null;
		}
		//停止
		public void Stop(StopParam stopParam) {
			foreach(AudioComponent audioComponent in _audioComponents) {
				//IDで指定があり、
				//IDが違うならスルー
				if(stopParam.ID!="" && audioComponent.ID!=stopParam.ID) {
					continue;
				}
				//フェードアウト時間が指定されていて
				if(stopParam.FadeOutTime!=0) {
					// IsDelFlg false keeps the clip on the source after the fade-out, unlike Del;
					// with a zero FadeOutTime the clip is cleared at once in both cases.
					audioComponent.IsDelFlg=false;
					//フェードアウトしている場合
					audioComponent.FadeOut(stopParam.FadeOutTime);
				}else {
					//即止める
					audioComponent.audioSource.Stop();
					audioComponent.audioSource.clip=null;
				}
			}
		}
		//削除
		public void Del(StopParam delParam) {
			foreach(AudioComponent audioComponent in _audioComponents) {
				//IDで指定があり、
				//IDが違うならスルー
				if(delParam.ID!="" && audioComponent.ID!=delParam.ID) {
					continue;
				}
				//フェードアウト時間が指定されていて
				if(delParam.FadeOutTime!=0) {
					audioComponent.IsDelFlg=true;
					//フェードアウトしている場合
					audioComponent.FadeOut(delParam.FadeOutTime);
				}else {
					//即止める
					audioComponent.audioSource.Stop();
					audioComponent.audioSource.clip=null;
				}
			}
		}
		//Updateコルーチン
		public IEnumerator ColUpdate() {
			while(true) {
				foreach(AudioComponent audioComponent in _audioComponents) {
					audioComponent.Update();
				}
				yield return null;
			}
		}
		//再生データをセーブしているクラス
		private class SaveAudioData {
			private string _id;
			private float _volume;
			private float _pitch;
			private float _time;
			private bool _loop;
			private AudioClip _clip;
			//コンストラクタ
			public SaveAudioData(AudioComponent audioComponent) {
				_id    =audioComponent.ID;
				_volume=audioComponent.MyVolume;
				_pitch =audioComponent.audioSource.pitch;
				_time  =audioComponent.audioSource.time;
				_loop  =audioComponent.audioSource.loop;
				_clip  =audioComponent.audioSource.clip;
			}
			//クリップ
			public AudioClip Clip {
				get {
					return _clip;
				}
			}
			//再生用引数
			public PlayParam PlayParam {
				get {
					return new PlayParam(){
						Volume  =_volume,
						Pitch   =_pitch,
						LoopFlg =_loop,
						StartTime=_time,
						ID      =_id
					};
				}
			}
		}
	}
	//ループ設定 クラス
	public class LoopSetting {
		//ループ設定一覧
		public List<Dranonor.Audio.BGMLoop> BGMLoops=new List<Dranonor.Audio.BGMLoop>();
		//再生用設定
		public void AudioLoopSetting(AudioSource audioSource) {
			//AudioSourceのループフラグがオフだったら処理返す
			if(!audioSource.loop) {
				return;
			}
			//ループ設定分回る
			foreach(Dranonor.Audio.BGMLoop bgmLoop in BGMLoops) {
				//Audio名と一致するかそれがループ終了秒になっていたらループ開始秒に戻す
				if(audioSource.clip!=null && bgmLoop.name==audioSource.clip.name && audioSource.time>=bgmLoop.loopEndTime) {
					// Example: with loopStartTime 12.5 and loopEndTime 80, once the clip time
					// reaches 80 it jumps back to 12.5. The check runs once per frame, so the jump
					// can happen slightly after loopEndTime.
					audioSource.time=bgmLoop.loopStartTime;
				}
			}
		}
	}
}
