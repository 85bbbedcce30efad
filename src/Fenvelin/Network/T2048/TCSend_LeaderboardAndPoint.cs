/*
 * Declares the leaderboard-and-point action. Its constructor adds no payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_LeaderboardAndPoint : TSActionBase
    {
        public TCSend_LeaderboardAndPoint()
        {

        }
    }
}
