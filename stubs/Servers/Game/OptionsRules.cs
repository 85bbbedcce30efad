// Stand-in game server's answers for the account transfer and the redeem code: the transfer code another device takes the account
// over with, and the codes a setting lists (T2048_REDEEM_CODES), each used once per player, whose reward comes as a mail
// (data/servers/redeem.json).
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System;
using System.Collections.Generic;
using System.Linq;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        // The length of the transfer code the game asks for (TAccountTansferInputUI: characterLimit 10).
        private const int TRANSFER_ID_LENGTH = 10;
        // TSSend_RedeemCode's error types: 1 wrong code, 3 code already used.
        private const int REDEEM_WRONG = 1, REDEEM_USED = 3;

        private static Mail s_RedeemReward;

        // The mail a redeemed code gives (TGlobalEnum.MAIL_TYPE.REDEEM_CODE), from data/servers/redeem.json.
        private static Mail RedeemReward
        {
            get
            {
                return s_RedeemReward ?? (s_RedeemReward = ServerData<Mail>("redeem.json"));
            }
        }

        // ---- account transfer ----

        // The password is kept; the transfer code is the player's id, zero-padded to the length the game asks for.
        private static void AccountTransferSet(Request r, Context c)
        {
            r.S();
            c.Player.TransferPassword = r.S();
            if (c.Player.TransferID.Length == 0)
            {
                c.Player.TransferID = c.Player.PlayerID.PadLeft(TRANSFER_ID_LENGTH, '0');
            }
            c.Send(new TSSend_AccountTransferSet().S(c.Player.TransferID).S(c.Player.TransferPassword));
        }

        // 1: the account of the transfer code, whose password the request gives, is moved to this device; 2: wrong password;
        // 0: no such account.
        private static void AccountTransferChange(Request r, Context c)
        {
            string udid = r.S();
            string id = r.S();
            Player target = id.Length == 0 ? null : Store.Players.FirstOrDefault(p => p.TransferID == id);
            string password = r.S();
            int result = target == null || target.TransferPassword.Length == 0 ? 0 : target.TransferPassword == password ? 1 : 2;
            if (result == 1)
            {
                foreach (Player other in Store.Players.Where(x => x.UDID == udid && x != target))
                {
                    other.UDID = string.Empty;
                }
                target.UDID = udid;
                Store.Bind(c.Session, target);
                Console.WriteLine("[game] account " + target.PlayerID + " moved to device " + udid);
            }
            c.Send(new TSSend_AccountTransferChange().I(result));
        }

        // ---- redeem code ----

        // A listed code the player has not used: its reward mail, and the code kept as used.
        private static void RedeemCode(Request r, Context c)
        {
            string code = r.S().Trim();
            bool listed = new Settings().RedeemCodes.Split(',').Select(x => x.Trim()).Any(x => x.Length > 0 && x == code);
            if (!listed || c.Player.RedeemedCodes.Contains(code))
            {
                c.Send(new TSSend_RedeemCode().I(0).I(listed ? REDEEM_USED : REDEEM_WRONG));
                return;
            }
            c.Player.RedeemedCodes.Add(code);
            Mail m = RedeemReward;
            AddMail(c.Player, m.Type, m.ID + code, m.Title, m.Desc, m.Rewards.Select(w => new Reward { Type = w.Type, P1 = w.P1, P2 = w.P2, P3 = w.P3 }).ToList());
            c.Send(new TSSend_RedeemCode().I(1).I(0));
        }
    }
}
#endif
