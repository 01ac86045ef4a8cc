using Dranonor;

namespace Script.Main.Phase
{
    /// <summary>
    /// Main game phase; it adds no members to APhaseBase.
    /// </summary>
    public class MainPhase : APhaseBase
    {
        
    }
}
