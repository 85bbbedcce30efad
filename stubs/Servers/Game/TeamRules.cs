// Stand-in game server's answers for the backpack: selling, powering up and evolving members, with the values of the
// game's own upgrade, role and evolution tables and its server settings (TFenvelinCloudData), worked out as the game works
// them out on its side.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System.Collections.Generic;
using System.Linq;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        private const int UPGRADE_FEED = 2, UPGRADE_SELL = 3;
        private const int POWERUP_NORMAL = 0;
        private const int NO_MEMBER = -1;

        // Count, serial numbers: the sold members leave; the coins got are the SELL row's value at each one's level.
        private static void SellMember(Request r, Context c)
        {
            Player p = c.Player;
            int count = r.B();
            List<Member> sold = Enumerable.Range(0, count).Select(i => p.Find(r.I())).Where(m => m != null).ToList();
            int coins = sold.Sum(m => UpgradeValue(m, UPGRADE_SELL));
            p.RemoveMembers(sold.Select(m => m.SN));
            p.Coins += coins;
            c.Send(new TSSend_SellMember().I(coins).I(p.Coins));
        }

        // Target, count, materials: the target gets each material's FEED value at its level (times the same-property bonus when
        // their first properties match) and pays the target's level times the cost factor for each; the materials leave. An
        // unknown target changes nothing and is answered as no member.
        private static void PowerUp(Request r, Context c)
        {
            Player p = c.Player;
            Member target = p.Find(r.I());
            int count = r.B();
            List<Member> fed = Enumerable.Range(0, count).Select(i => p.Find(r.I())).Where(m => m != null && m != target).ToList();
            if (target == null)
            {
                c.Send(new TSSend_PowerUp().I(NO_MEMBER).I(0).I(0).I(p.Coins).B(POWERUP_NORMAL).B(0));
                return;
            }
            Row role = Tables.Find("role", "DataID", target.RoleID);
            int level = MemberLevel(target);
            foreach (Member m in fed)
            {
                int exp = UpgradeValue(m, UPGRADE_FEED);
                Row material = Tables.Find("role", "DataID", m.RoleID);
                if (role != null && material != null && material["Property1"] == role["Property1"])
                {
                    exp = (int)(exp * TFenvelinCloudData.POWERUP_SAME_PROPERTY_BONUS);
                }
                target.Exp += exp;
                p.Coins -= level * TFenvelinCloudData.POWERUP_NEED_COST_FACTOR;
            }
            p.RemoveMembers(fed.Select(m => m.SN));
            c.Send(new TSSend_PowerUp().I(target.SN).I(target.Exp).I(target.SkillLevel).I(p.Coins).B(POWERUP_NORMAL).B(0));
        }

        // Target: the member becomes its role row's EvolutionRole1 with no exp (as the game sets it, ResetByExp(0)); its evolution
        // row's Spend is paid and, for each material role ("0": none), the first member of that role that is not the target,
        // locked, in a team or offered is used up.
        private static void Evolution(Request r, Context c)
        {
            Player p = c.Player;
            Member target = p.Find(r.I());
            Row role = target == null ? null : Tables.Find("role", "DataID", target.RoleID);
            Row evolution = role == null ? null : Tables.Find("evolution", "EvolutionID", role["EvolutionID1"]);
            string next = role == null ? string.Empty : role["EvolutionRole1"];
            if (evolution == null || next.Length == 0 || next == "0")
            {
                c.Send(new TSSend_Evolution().I(target == null ? NO_MEMBER : target.SN).I(p.Coins).I(0));
                return;
            }
            List<Member> used = new List<Member>();
            for (int i = 1; i <= 5; i++)
            {
                string material = evolution["RoleID" + i];
                Member m = material.Length == 0 || material == "0" ? null : p.Members.FirstOrDefault(x => x.RoleID == material && x != target
                    && x.Status == 0 && !used.Contains(x) && !p.Teams.Contains(x.SN) && x.SN != p.OfferSN);
                if (m != null)
                {
                    used.Add(m);
                }
            }
            p.RemoveMembers(used.Select(m => m.SN));
            p.Coins -= evolution.Int("Spend");
            target.RoleID = next;
            target.Exp = 0;
            if (!p.RoleRecord.Contains(next))
            {
                p.RoleRecord.Add(next);
            }
            Reply reply = new TSSend_Evolution().I(target.SN).I(p.Coins).I(used.Count);
            foreach (Member m in used)
            {
                reply.I(m.SN);
            }
            c.Send(reply);
        }

        // The member's level (its EXP row, up to its role's MaxLV), as the game's ResetByExp reads it.
        private static int MemberLevel(Member m)
        {
            Row role = Tables.Find("role", "DataID", m.RoleID);
            int level = Level(m.RoleID, m.Exp);
            return role != null && role.Int("MaxLV") > 0 ? System.Math.Min(level, role.Int("MaxLV")) : level;
        }

        // The value at the member's level of its role's upgrade row of that type for its rarity; 0 without one.
        private static int UpgradeValue(Member m, int type)
        {
            Row role = Tables.Find("role", "DataID", m.RoleID);
            Row row = role == null ? null : Tables.Rows("upgrade").FirstOrDefault(x => x["UpgradeID"] == role["UpgradeID"] && x.Int("Type") == type
                && x["Parameter"] == role["Rare"]);
            return row == null ? 0 : row.Int("LV" + MemberLevel(m));
        }
    }
}
#endif
