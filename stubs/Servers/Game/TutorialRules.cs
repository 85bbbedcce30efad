// Stand-in game server: what a new player's tutorials need from it. A new account gets the role the player preset table names
// (playerpreset PreRole, the role table's Number) as member 0 of its first team, which the tutorial battles fight with; tutorial 1's
// finish wins its battle.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System.Collections.Generic;
using System.Linq;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        private static void AddPresetMembers(Player player, Row preset)
        {
            Row role = preset != null ? Tables.Find("role", "Number", preset["PreRole"]) : null;
            if (role != null)
            {
                bool isNew;
                player.Teams[0] = player.AddMember(role["DataID"], 0, out isNew).SN;
            }
        }

        // Tutorial 1's battle ends at the guide's last step, with no result screen: its finish is that battle won. Its stage is
        // cleared and the next opened, and the roles its monsters carried join the members (tutorial 2 powers up and evolves
        // them), sent as the synchronize replies the game takes at any time.
        private static void WinTutorialBattle(Context c)
        {
            Battle battle = c.Player.Battle;
            if (battle == null)
            {
                return;
            }
            c.Player.Battle = null;
            ClearStage(c.Player, battle);
            List<Member> added = new List<Member>();
            foreach (string roleID in battle.DropRoles.SelectMany(wave => wave).Where(roleID => roleID.Length > 0))
            {
                bool isNew;
                added.Add(c.Player.AddMember(roleID, 0, out isNew));
            }
            SendNewMembers(c, added);
            SendStages(c);
        }
    }
}
#endif
