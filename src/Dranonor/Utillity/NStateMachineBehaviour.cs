/*
 * Forwards Unity animator state callbacks to assignable delegates, so code outside the Animator
 * Controller can react to a state's enter, exit, update, move and IK events; it also adds an end
 * event for non-looping states.
 */
using UnityEngine;
namespace Dranonor.Utillity {
    public class NStateMachineBehaviour : StateMachineBehaviour {
        public delegate void OnAnimatorEvent(Animator animator, AnimatorStateInfo stateInfo, int layer);
        public OnAnimatorEvent OnStateEnterEvent;
        public OnAnimatorEvent OnStateExitEvent;
        public OnAnimatorEvent OnStateUpdateEvent;
        public OnAnimatorEvent OnStateMoveEvent;
        public OnAnimatorEvent OnStateIKEvent;
        public OnAnimatorEvent OnStateEndEvent;
        //終了イベントを実行済みか
        private bool _isEnded;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            _isEnded = false;
            OnStateEnterEvent?.Invoke(animator, stateInfo, layerIndex);
        }
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            OnStateExitEvent?.Invoke(animator, stateInfo, layerIndex);
        }
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            OnStateUpdateEvent?.Invoke(animator, stateInfo, layerIndex);
            // The end event fires once per entry, on the first update where a non-looping state's
            // normalizedTime reaches 1 and the layer has clip info; OnStateEnter resets _isEnded,
            // so re-entering the state lets it fire again.
            if (!_isEnded && !stateInfo.loop && stateInfo.normalizedTime >= 1 && animator.GetCurrentAnimatorClipInfo(layerIndex).Length != 0) {
                _isEnded = true;
                OnStateEndEvent?.Invoke(animator, stateInfo, layerIndex);
            }
        }
        public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            OnStateMoveEvent?.Invoke(animator, stateInfo, layerIndex);
        }
        public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            OnStateIKEvent?.Invoke(animator, stateInfo, layerIndex);
        }
    }
}
