/*
 * Plays voice clips through a shared AudioManagement, reads back the name of the clip under an ID,
 * and changes a slot's volume. The parameter defaults leave ID empty, so a caller that wants to
 * query or adjust a line later must set an ID when playing it.
 */
using UnityEngine;
using Dranonor.Class.Audio;
using Dranonor.Audio.Param;
namespace Dranonor.AudioManager{
    //ボイス管理 クラス
    public class VoiceManager {
        //オーディオ管理
        private AudioManagement _audioManagement;
        //コンストラクタ
        public VoiceManager(AudioManagement audioManagement) {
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
        //再生名を取得
        public string GetPlayName(string id) {
			// Looks up the first slot with this ID; an unknown ID, or a slot whose clip was
			// cleared by Stop, gives an empty string, so the name shows only that a clip is still
			// assigned, not that it is audible.
			var audioCom=_audioManagement.GetAudioComponent(id);
			//再生していなかったら空文字を返す
			if(audioCom==null || audioCom.audioSource.clip==null) {
				return "";
			}
			return audioCom.audioSource.clip.name;
        }
        //ボリューム変更
        public void VolumeChange(string id,float volume) {
            _audioManagement.VolumeChangeID(id,volume);
        }
        //停止
        public void Stop(StopParam stopParam=null) {
            if(stopParam==null) {
                stopParam=new StopParam();
            }
            _audioManagement.Stop(stopParam);
        }
        //ボイス再生用引数 クラス
        public class PlayParam : Dranonor.Audio.Param.PlayParam {  
            //コンストラクタ
            public PlayParam() {
            }
        }
        //ボイス停止用引数 クラス
        public class StopParam : Dranonor.Audio.Param.StopParam {
            //コンストラクタ
            public StopParam() {
            }
        }
    }
}
