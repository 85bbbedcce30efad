// Stand-in for the game's back office: answers the form POSTs of TBOManager (field "type") with the JSON TBO and the *Mgr parsers read;
// its content lists (bulletin, activity, gashapon, buff, recharge, marquee) come from data/servers/backoffice.json, and the
// pictures they name are the GETs of img/<name> (TBOManager.m_Img_URL), from data/servers/img/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace T2048Servers
{
    public sealed class BackOffice
    {
        private const int PLATFORM_ANDROID = 2;

        private readonly Settings m_Settings;
        private readonly FileServer m_Pictures;
        private static Dictionary<string, object[]> s_Content;

        public BackOffice(Settings settings)
        {
            m_Settings = settings;
            m_Pictures = new FileServer(Path.Combine(settings.DataRoot, "servers"));
        }

        // The list of the content file that a "type" asks for (the game server reads its "buff" too), null for a type it has not.
        public static object[] Content(string type)
        {
            s_Content = s_Content ?? JsonSerializer.Deserialize<Dictionary<string, object[]>>(
                File.ReadAllText(Path.Combine(new Settings().DataRoot, "servers", "backoffice.json")));
            object[] items;
            return s_Content.TryGetValue(type, out items) ? items : null;
        }

        public HttpResponse Handle(HttpRequest request)
        {
            if (request.Method != "POST")
            {
                return request.Path.StartsWith("/img/", StringComparison.Ordinal) ? m_Pictures.Handle(request) : HttpResponse.NotFound();
            }
            Dictionary<string, string> form = request.Form();
            string type;
            form.TryGetValue("type", out type);
            Console.WriteLine("[BO] type=" + type);
            object[] content = Content(type ?? string.Empty);
            if (content != null)
            {
                return Json(List(type, content));
            }
            switch (type)
            {
                case "config":
                    return Json(Config(Field(form, "udid")));
                case "item_list":
                    return Json(List("item_list", new object[]
                    {
                        new Dictionary<string, object> { { "itemid", "1" }, { "name", "Coin" }, { "type", "coin" } },
                        new Dictionary<string, object> { { "itemid", "2" }, { "name", "Gem" }, { "type", "gem" } }
                    }));
                case "leaderboard":
                    return Json(List(type, Game.GameRules.Leaderboards(PLATFORM_ANDROID)));
                case "system_mail":
                    return Json(List(type, Game.GameRules.SystemMails(Field(form, "id")).ToArray<object>()));
                // One store feedback period, open from its start with no end (to_date 0), and its tiers: gems bought (price) and gems
                // given back (count), as TStoreFeedbackDataMgr reads them (dates as numbers, tiers as texts).
                case "feedback":
                    return Json(List("feedback", new object[]
                    {
                        new Dictionary<string, object>
                        {
                            { "platform", PLATFORM_ANDROID }, { "from_date", 1767225600L }, { "to_date", 0L },
                            { "title", "Store feedback" }, { "content", "Gems back for gems bought." },
                            { "feedback", new object[]
                                {
                                    new Dictionary<string, object> { { "price", "100" }, { "count", "5" } },
                                    new Dictionary<string, object> { { "price", "300" }, { "count", "20" } },
                                    new Dictionary<string, object> { { "price", "1000" }, { "count", "80" } }
                                }
                            }
                        }
                    }));
                case "login_reward":
                    return Json(Ok(Game.GameRules.LoginRewards(Field(form, "id"))));
                case "login":
                    return Json("1");
                case "has_id":
                    return Json("0");
                case "player_status":
                    return Json(new Dictionary<string, object> { { "result", "1" }, { "error", string.Empty }, { "player_status", "0" } });
                case "inherit":
                    return Json(new Dictionary<string, object> { { "inherited_id", string.Empty }, { "new_id", string.Empty } });
                default:
                    return Json(new Dictionary<string, object> { { "result", "0" }, { "error", "unknown type " + type } });
            }
        }

        private Dictionary<string, object> Config(string udid)
        {
            string game = "127.0.0.1:" + m_Settings.GamePort;
            string files = "127.0.0.1:" + m_Settings.FilePort;
            Dictionary<string, object> info = new Dictionary<string, object>
            {
                { "bundle_id", "com.example.t2048" },
                { "server_info", new object[]
                    {
                        new Dictionary<string, object> { { "type", "game" }, { "ip", game } },
                        new Dictionary<string, object> { { "type", "FileServer" }, { "ip", files } }
                    }
                },
                { "ios_version", m_Settings.Version }, { "ios_app_store_link", string.Empty }, { "ios_asset_bundle_url", files },
                { "android_version", m_Settings.Version }, { "android_google_play_link", string.Empty }, { "android_asset_bundle_url", files },
                { "android_refresh_token", string.Empty }, { "android_client_id", string.Empty }, { "android_client_secret", string.Empty },
                { "is_open", m_Settings.IsOpen }, { "login_times", "1" }, { "time_zone", "0" }, { "player_status", "0" },
                { "ios_approval_ver", string.Empty }, { "encrypt", "none" }, { "coupon_link", string.Empty }
            };
            Dictionary<string, object> reply = Ok(info);
            reply["id"] = PlayerId(udid);
            return reply;
        }

        // The back office's player id for a device: nine digits taken from a hash of the device id,
        // so the same device gets the same id on every run.
        public static string PlayerId(string udid)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(udid ?? string.Empty));
            return (100000000 + BitConverter.ToUInt32(hash, 0) % 900000000).ToString();
        }

        private static Dictionary<string, object> List(string key, object[] items)
        {
            return Ok(new Dictionary<string, object> { { key, items } });
        }

        private static Dictionary<string, object> Ok(Dictionary<string, object> content)
        {
            return new Dictionary<string, object> { { "result", "1" }, { "error", string.Empty }, { "content", new object[] { content } } };
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static HttpResponse Json(object value)
        {
            return HttpResponse.Text(JsonSerializer.Serialize(value));
        }
    }
}
