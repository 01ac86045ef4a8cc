#region using
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion using
namespace Dranonor.Audio {
	//BGMループ設定 スクリプタブルオブジェクト
	[CreateAssetMenu(menuName="StudioTools/Audio/BgmLoop設定ファイル",fileName="BgmLoopScrObj")]
	public class BgmLoopScrObj : ScriptableObject {
		//ループ設定リスト
		public List<BGMLoop> loopDatas = new List<BGMLoop>();
	}
	//BGMループ設定 クラス
	[Serializable]
	public class BGMLoop {
		//ファイル名
		public string name;
		//ループ開始時間
		public float loopStartTime;
		//ループ終了時間
		public float loopEndTime;
	}
}
