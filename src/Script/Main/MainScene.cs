using Dranonor.Phase;
using Script.Main.Phase;
using UnityEngine;

namespace Script.Main
{
    /// <summary>
    /// The main scene's MonoBehaviour: enters MainPhase when it starts and hands its updates on to
    /// the phase manager.
    /// </summary>
    public class MainScene : MonoBehaviour
    {
        public ScenePhaseManager ScenePhaseManager { get; private set; }

        void Start()
        {
            ScenePhaseManager = new ScenePhaseManager(this);
            ScenePhaseManager.CngPhase(new MainPhase());
        }

        void Update()
        {
            ScenePhaseManager.Update();
        }

        void FixedUpdate()
        {
            ScenePhaseManager.FixedUpdate();
        }

        void LateUpdate()
        {
            ScenePhaseManager.LateUpdate();
        }
    }
}
