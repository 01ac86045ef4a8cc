/*
 * Plays and stops one-shot music effects under the default ID "me" through a shared
 * AudioManagement. Unlike the BGM and BGS defaults, the play parameters leave LoopFlg false, so
 * loop points are not applied and a StopAction set on the parameters can run once playback has
 * finished.
 */
using UnityEngine;
using Dranonor.Class.Audio;
using Dranonor.Audio.Param;
namespace Dranonor.AudioManager{
	//ME管理 クラス
	public class MeManager {
		//オーディオ管理
		private AudioManagement _audioManagement;
		//コンストラクタ
		public MeManager(AudioManagement audioManagement) {
			this._audioManagement=audioManagement;
		}
		//再生
		public void Play(string path,PlayParam param=null){
		    if(param==null){
		        param=new PlayParam();
		    }
			//再生
		    _audioManagement.Play(path,param);
		}
		//再生
		public void Play(AudioClip audioClip,PlayParam param=null){
		    if(param==null){
		        param=new PlayParam();
		    }
			//再生
		    _audioManagement.PlayAudioClip(audioClip,param);
		}
		//停止
		public void Stop(StopParam param=null) {
			if(param==null) {
				param=new StopParam();
			}
			_audioManagement.Stop(param);
		}
		//ME再生用引数 クラス
		public class PlayParam : Dranonor.Audio.Param.PlayParam {  
			//コンストラクタ
			public PlayParam() {
				//デフォルトのパラメーター設定
				ID         =  "me";
			}
		}
		//ME停止用引数 クラス
		public class StopParam : Dranonor.Audio.Param.StopParam {
			//コンストラクタ
			public StopParam() {
				//デフォルトのパラメーター設定
				ID = "me";
			}
		}
	}
}
