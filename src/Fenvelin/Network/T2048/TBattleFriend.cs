// A friend or adventurer who can lend a role for a battle: who they are and the role they offer.
namespace Fenvelin.Network.T2048
{
    public class TBattleFriend
    {
        public string m_PlayerID = string.Empty;
        public string m_PlayerName = string.Empty;
        public int m_Rank = 0;
        public int m_FriendType = 0;
        public string m_OfferRoleID = string.Empty;
        public int m_OfferRoleLV = 0;
        public int m_SkillLevel = 0;
        public byte m_Passive1Get = 0;
        public byte m_Passive2Get = 0;
    }
}
