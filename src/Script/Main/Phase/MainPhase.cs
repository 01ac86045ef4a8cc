using Dranonor.Phase;

namespace Script.Main.Phase
{
    /// <summary>
    /// Main game phase; it adds no members to AScenePhase.
    /// </summary>
    public class MainPhase : AScenePhase
    {
        
    }
}
