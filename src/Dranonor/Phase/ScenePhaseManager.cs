/*
 * Switches between scene phases using coroutines on a host MonoBehaviour, and forwards Update,
 * FixedUpdate and LateUpdate to the current phase.
 */
using System.Collections;
using UnityEngine;
namespace Dranonor.Phase{
	//シーンフェーズ管理 クラス
	public class ScenePhaseManager {
		//シーンフェーズ
		public AScenePhase Phase{
			get{
				return _phase;
			}
		}
		//実行中のMonoBehaviour
		private MonoBehaviour _sceneMonoBehaviour;
		//シーンフェーズ
		private AScenePhase _phase;
		//コンストラクタ
		public ScenePhaseManager(MonoBehaviour sceneMonoBehaviour) {
			this._sceneMonoBehaviour=sceneMonoBehaviour;
		}
		//フェーズを切り替える
		public void CngPhase(AScenePhase phase) {
			// This compares against _phase, which ChangePhaseCol replaces only after the old
			// phase's PhaseEnd finishes, so the old phase keeps receiving updates until then.
			if(ReferenceEquals(_phase,phase)) {
				return;
			}
			if(_sceneMonoBehaviour != null) {
				_sceneMonoBehaviour.StartCoroutine(ChangePhaseCol(phase));
			}else{
				Debug.LogError("有効になっていないPhaseでCngPhaseが実行されました");
			}
		}
		//フェーズを切り替えるコルーチン
		private IEnumerator ChangePhaseCol(AScenePhase phase) {
			yield return _phase?.PhaseEnd();
			_phase=phase;
			// A new phase without a manager gets one on the same MonoBehaviour, so its PhaseUpdate
			// can reach its own child phase.
			if(phase!=null && phase.ScenePhaseManager==null) {
				phase.ScenePhaseManager=new ScenePhaseManager(_sceneMonoBehaviour);
			}
			yield return _phase?.PhaseIn();
		}
		//フェーズを破棄する
		public void ExitPhase() {
			if(_phase!=null) {
				_sceneMonoBehaviour.StartCoroutine(_phase.PhaseEnd());
			}
			_phase=null;
		}
		//Update内で実行
		public void Update() {
			_phase?.PhaseUpdate();
		}
		//FixedUpdate内で実行
		public void FixedUpdate() {
			_phase?.PhaseFixedUpdate();
		}
		//LateUpdate内で実行
		public void LateUpdate() {
			_phase?.PhaseLateUpdate();
		}
	}
}
