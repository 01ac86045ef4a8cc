#region using
using System;
#endregion using
namespace Dranonor.Audio.Param{
	//再生用引数 クラス
	public class PlayParam {
		//ID
		public string ID="";
		//ボリューム
		public float Volume=1f;
		//ループ再生フラグ
		public bool LoopFlg;
		//フェードイン秒
		public float FadeInTime;
		//TimeScaleの影響を受けるかフラグ
		public bool TimeScaleFlg;
		//再生開始位置
		public float StartTime;
		//再生速度
		public float Pitch=1f;
		//再生終了時実行関数
		public Action StopAction;
	}
	//再開用引数 クラス
	public class RePlayParam {
		//ID
		public string ID="";
		//自身のボリューム
		public float MyVolume=1f;
		//フェードイン秒
		public float FadeInTime=0f;
	}
	//停止用引数 クラス
	public class StopParam {
		//ID
		public string ID="";
		//フェードアウト秒
		public float FadeOutTime=0f;
	}
}
