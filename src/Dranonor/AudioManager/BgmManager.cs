/*
 * Controls background music through a shared AudioManagement under the default ID "bgm". Each
 * method replaces a null argument with the nested default, whose ID is "bgm" and, for playing,
 * LoopFlg true, then forwards it. Play runs Del on the "bgm" slot before playing, and
 * PlayAudioClip then reuses the slot that already holds that ID. Save and RePlaySave work as a
 * pair: the snapshot plays once and is then dropped.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using Script.Addressable;
using Dranonor.Class.Audio;
using Dranonor.Audio.Param;
namespace Dranonor.AudioManager {
    //BGM管理 クラス
    public class BgmManager {
        //オーディオ管理
        private AudioManagement _audioManagement;
        //コンストラクタ
        public BgmManager(AudioManagement audioManagement) {
            _audioManagement = audioManagement;
        }
        //再生
        public void Play(string path, PlayParam bgmPlayParam = null) {
            // Del is given the play's FadeInTime as its fade-out time; with the default zero, the
            // current "bgm" track stops and loses its clip before the new one starts.
            if(bgmPlayParam == null) {
                bgmPlayParam = new PlayParam();
            }
            //bgmを強制的に止める
            _audioManagement.Del(new StopParam(){FadeOutTime = bgmPlayParam.FadeInTime});
            //BGM再生
            _audioManagement.Play(path, bgmPlayParam);
        }
        //再生
        public void Play(AudioClip audioClip, PlayParam bgmPlayParam = null) {
            if(bgmPlayParam == null) {
                bgmPlayParam = new PlayParam();
            }
            //bgmを強制的に止める
            _audioManagement.Del(new StopParam(){FadeOutTime = bgmPlayParam.FadeInTime});
            //BGM再生
            _audioManagement.PlayAudioClip(audioClip, bgmPlayParam);
        }
        //再開
        public void RePlay(RePlayParam bgmRePlayParam = null) {
            if(bgmRePlayParam == null) {
                bgmRePlayParam = new RePlayParam();
            }
            //再開
            _audioManagement.RePlay(bgmRePlayParam);
        }
        //セーブ
        public void Save(string id="bgm") {
            // Only the first slot with this id is saved, and a later Save overwrites the earlier
            // snapshot.
            _audioManagement.SaveAudio(id);
        }
        //セーブしているオーディオを再生
        public void RePlaySave(float fadeInTime=0f) {
            _audioManagement.PlaySaveAudio(fadeInTime);
        }
        //停止
        public void Stop(StopParam stopParam=null) {
            if(stopParam==null) {
                stopParam=new StopParam();
            }
            // Stop keeps the clip when fading out, while StopDel removes it when the fade ends;
            // with a zero FadeOutTime both stop and clear the clip at once.
            _audioManagement.Stop(stopParam);
        }
        //削除
        public void StopDel(StopParam bgmStopParam = null) {
            if(bgmStopParam == null) {
                bgmStopParam = new StopParam();
            }
            //停止
            _audioManagement.Del(bgmStopParam);
        }
        //BGM再生用引数 クラス
        public class PlayParam : Dranonor.Audio.Param.PlayParam {
            //コンストラクタ
            public PlayParam() {
                //デフォルトのパラメーター設定
                ID         = "bgm";
                LoopFlg    = true;
            }
        }
        //BGM再開用引数 クラス
        public class RePlayParam :  Dranonor.Audio.Param.RePlayParam{
            public RePlayParam() {
                ID = "bgm";
            }
        }
        //BGM停止用引数 クラス
        public class StopParam : Dranonor.Audio.Param.StopParam {
            public StopParam() {
                ID = "bgm";
            }
        }

    }
}
