// Stand-in game server: what a new player's tutorials need from it. A new account gets the role the player preset table names
// (playerpreset PreRole, the role table's Number) as member 0 of its first team, which the tutorial battles fight with.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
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
    }
}
#endif
