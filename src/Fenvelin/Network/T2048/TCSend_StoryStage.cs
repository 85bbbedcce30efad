/*
 * Builds an empty story-stage request. It sets s_IsRequestData to true and clears
 * TSSend_StoryStage.s_IsReceive, and nothing here sets s_IsRequestData back to false.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_StoryStage : TSActionBase
    {
        public static bool s_IsRequestData = false;

        public TCSend_StoryStage()
        {
            s_IsRequestData = true;

            TSSend_StoryStage.s_IsReceive = false;
        }
    }
}
