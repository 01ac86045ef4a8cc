/*
 * Base for nested scene phases: each phase has its own ScenePhaseManager holding a child phase,
 * and each update or end call runs this phase's own action and then recurses into the child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
namespace Dranonor.Phase{
	//シーンフェーズ クラス
	public abstract class AScenePhase {
		//ScenePhaseManager
		public ScenePhaseManager ScenePhaseManager;
		//Update内で実行
		public UnityAction PhaseUpdateAction;
		//FixedUpdate内で実行
		public UnityAction PhaseFixedUpdateAction;
		//LateUpdate内で実行
		public UnityAction PhaseLateUpdateAction;
		//PhaseIn開始時に実行
		public IEnumerator PhaseInAction;
		//PhaseEnd終了時に実行
		public IEnumerator PhaseOutAction;
		//Update内で実行
		public virtual void PhaseUpdate() {
			PhaseUpdateAction?.Invoke();
			ScenePhaseManager.Phase?.PhaseUpdate();
		}
		//FixedUpdate内で実行
		public virtual void PhaseFixedUpdate() {
			PhaseFixedUpdateAction?.Invoke();
			ScenePhaseManager.Phase?.PhaseFixedUpdate();
		}
		//LateUpdate内で実行
		public virtual void PhaseLateUpdate() {
			PhaseLateUpdateAction?.Invoke();
			ScenePhaseManager.Phase?.PhaseLateUpdate();
		}	
		//開始時に実行
		public virtual IEnumerator PhaseIn() {
			yield return PhaseInAction;
		}
		//終了時に実行
		public virtual IEnumerator PhaseEnd() {
			// The child phase ends before this phase's own PhaseOutAction; when there is no child,
			// yielding null costs one frame in a Unity coroutine.
			yield return ScenePhaseManager.Phase?.PhaseEnd();
			yield return PhaseOutAction;
		}
	}
}
