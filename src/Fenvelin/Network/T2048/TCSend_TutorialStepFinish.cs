/*
 * Builds a tutorial-step-finish action that carries the player's current tutorial type as an int.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_TutorialStepFinish : TSActionBase
    {
        public TCSend_TutorialStepFinish()
        {
            AddInt((int)TPlayer.Instance.PlayerData.m_ToturialType); 
        }
    }
}
