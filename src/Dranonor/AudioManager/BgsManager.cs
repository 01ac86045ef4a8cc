/*
 * Plays looping ambient sound through a shared AudioManagement under the default ID "bgs". Each
 * method replaces a null argument with a nested default whose ID is "bgs", plus LoopFlg true for
 * playing, and forwards it. Unlike the BGM wrapper, Play does not stop the previous track first;
 * PlayAudioClip simply reuses the slot that already carries the same ID.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using Script.Addressable;
using Dranonor.Class.Audio;
using Dranonor.Audio.Param;
namespace Dranonor.AudioManager{
    //BGS管理 クラス
    public class BgsManager {
        //オーディオ管理
        private AudioManagement _audioManagement;
        //コンストラクタ
        public BgsManager(AudioManagement audioManagement) {
            _audioManagement=audioManagement;
        }
        //再生
        public void Play(string path,PlayParam playParam=null) {
            if(playParam==null) {
                playParam=new PlayParam();
            }
            //BGS再生
            _audioManagement.Play(path,playParam);
        }
        //再生
        public void Play(AudioClip audioClip,PlayParam playParam=null) {
            if(playParam==null) {
                playParam=new PlayParam();
            }
            //BGS再生
            _audioManagement.PlayAudioClip(audioClip,playParam);
        }
        //再開
        public void RePlay(RePlayParam rePlayParam=null) {
            if(rePlayParam==null) {
                rePlayParam=new RePlayParam();
            }
            //再開
            _audioManagement.RePlay(rePlayParam);
        }
        //ボリュームを変更
        public void VolumeChange(string id="bgs",float volume=0.7f) {
            // Sets MyVolume on the first slot with this id and does nothing if no slot has it; the
            // value takes effect at once unless that slot is fading.
            _audioManagement.VolumeChangeID(id,volume);
        }
        //停止
        public void Stop(StopParam stopParam=null) {
            if(stopParam==null) {
                stopParam=new StopParam();
            }
            // Stop leaves IsDelFlg false, so a fade-out keeps the clip, while StopDel below sets
            // it and the clip is removed when the fade ends.
            _audioManagement.Stop(stopParam);
		}
		//削除
		public void StopDel(StopParam stopParam=null) {
            if(stopParam==null) {
                stopParam=new StopParam();
            }
			_audioManagement.Del(stopParam);
		}
        //BGS再生用引数 クラス
        public class PlayParam : Dranonor.Audio.Param.PlayParam {  
            //コンストラクタ
            public PlayParam() {
                //デフォルトのパラメーター設定
                ID=  "bgs";
                LoopFlg =true;
            }
        }
        //BGS再開用引数 クラス
        public class RePlayParam : Dranonor.Audio.Param.RePlayParam {
            //コンストラクタ
            public RePlayParam() {
                //デフォルトのパラメーター設定
                ID = "bgs";
            }
        }
        //BGS停止用引数 クラス
        public class StopParam : Dranonor.Audio.Param.StopParam {
            //コンストラクタ
            public StopParam() {
                //デフォルトのパラメーター設定
                ID = "bgs";
            }
        }
    }
}
