// Stand-in game server: the battle's requests besides the level and the result (GameRules.cs): the helpers of a lone player,
// the gems a continue takes, the hard stages a cleared stage opens, and the energy a stage takes with the back office's stage buff.
#if T2048_GAME_SERVER
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        // The adventurers who can lend a role (BattleFriends); with none, the system friends of systemfriend.tp, as the game's
        // TFriendGroup.Offline lists them: rank, friend type and role level from the table, skill level 1, no passives. The game
        // adds the player's friends to either list.
        private static void BattleFriendsOrSystem(Request r, Context c)
        {
            bool others = Store.Players.Any(p => p != c.Player && !c.Player.Friends.Contains(p.PlayerID) && p.Members.Count > 0);
            List<Row> system = Tables.Rows("systemfriend");
            if (others || system.Count == 0)
            {
                BattleFriends(r, c);
                return;
            }
            Reply reply = new TSSend_BattleFriend().I(system.Count);
            system.ForEach(row => reply.I(row.Int("Rank")).I(row.Int("FriendType")).I(row.Int("RoleLV")).I(1));
            system.ForEach(row => reply.B(0).B(0));
            system.ForEach(row => reply.S(string.Empty).S(row["Name"]).S(row["RoleID"]));
            c.Send(reply);
        }

        // Byte 1: the game took the continue's gems (TFenvelinCloudData.BATTLE_CONTINUE_GEM) before sending; the store takes them too.
        private static void BattleContinue(Request r, Context c)
        {
            if (r.B() == 1)
            {
                c.Player.Gems = System.Math.Max(0, c.Player.Gems - TFenvelinCloudData.BATTLE_CONTINUE_GEM);
            }
        }

        // The energy a stage takes: its Stamina, cut as the game cuts it (TStage, TEventStoryStageItem, TEventActivityStageItem) by the
        // last stage buff that targets it among the back office's "buff" entries open now (buffstage.tp rows: Target 1 the property's
        // BUFFSTAGE_PARAMETER bit and 2 the island of an adventure stage, 3 the island of an event or a role's story; each BuffType 1
        // takes its Effect in thousandths). A compete stage has none.
        private static int Stamina(Row stage, int battleType, string island)
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int target = battleType == BATTLE_ACTIVITY || battleType == BATTLE_ROLE ? 3 : battleType == BATTLE_COMPETE ? 0 : 2;
            int property = stage?.Int("Property") ?? 0;
            Row buff = BackOffice.Content("buff").Cast<JsonElement>()
                .Where(e => e.GetProperty("to_date").GetInt64() == 0
                    || e.GetProperty("from_date").GetInt64() <= now && now <= e.GetProperty("to_date").GetInt64())
                .SelectMany(e => e.GetProperty("buff_id").EnumerateArray())
                .Select(id => Tables.Find("buffstage", "BuffID", id.GetProperty("id").GetString()))
                .LastOrDefault(b => b != null && (b.Int("Target") == target && b["TargetParameter"] == island
                    || target == 2 && b.Int("Target") == 1 && property > 0 && (b.Int("TargetParameter") >> (property - 1) & 1) == 1));
            int stamina = stage?.Int("Stamina") ?? 0;
            for (int n = 1; buff != null && n <= 2; n++)
            {
                stamina = buff.Int("BuffType" + n) == 1 ? (int)(stamina * (buff.Int("Effect" + n) / 1000.0f)) : stamina;
            }
            return stamina;
        }

        // The hard stages whose RequireStage is the cleared normal stage of their island open.
        private static void OpenHardStages(Player p, Battle battle)
        {
            if (battle.Type == BATTLE_HARD || battle.Type == BATTLE_ACTIVITY)
            {
                return;
            }
            foreach (Row next in Tables.Rows("hardstage").Where(x => x["IslandID"] == battle.Island && x.Int("RequireStage") == battle.Stage))
            {
                if (!p.HardStages.Any(s => s.ID == next["IslandID"] && s.Number == next.Int("StageNumber")))
                {
                    p.HardStages.Add(new StageState { ID = next["IslandID"], Number = next.Int("StageNumber"), Status = STAGE_NEW });
                }
            }
        }
    }
}
#endif
