// The game server stand-in: a small ASP.NET Core program on a loopback port that answers the game's
// http://gameapi.example/<path> calls (sent through http_proxy) with the envelope NetApiManager
// parses, and serves the banner images, the support page and the asset bundles.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// One API call: its user (from the Token header) and its JSON body.
    /// </summary>
    internal class Call
    {
        public User User;
        public bool IsAdmin;
        private JsonElement body;

        public Call(ServerState state, string session, string json)
        {
            if (!string.IsNullOrWhiteSpace(json))
            {
                body = JsonDocument.Parse(json).RootElement;
            }
            User = state.FindBySession(session);
            User known = User ?? state.FindUser(Str("uuid"));
            IsAdmin = known != null && known.IsAdmin;
        }

        public User NeedUser()
        {
            if (User == null)
            {
                throw new ApiException(ServerState.ErrorAuth);
            }
            return User;
        }

        public string Str(string key)
        {
            JsonElement value;
            if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty(key, out value))
            {
                return null;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        public int Int(string key)
        {
            int value;
            int.TryParse(Str(key), out value);
            return value;
        }
    }

    public static class StandIn
    {
        private static readonly object Gate = new object();
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static readonly string[] Bundles = { "models", "stamps" };
        private static string url;

        public static ServerState State { get; } = new ServerState();

        private static readonly Dictionary<string, Func<Call, object>> Apis = new Dictionary<string, Func<Call, object>>
        {
            { "user/create", c => NewUser(c) },
            { "auth/login", c => Login(c) },
            { "user/get", c => UserInfo(c.NeedUser()) },
            { "system/config", c => ServerState.Config },
            { "system/ping", c => new { } },
            { "item/get", c => ItemList(c.NeedUser()) },
            { "shop/get", c => ShopList(c.NeedUser()) },
            { "shop/buy", c => ShopBuy(c) },
            { "store/buy", c => StoreBuy(c) },
            { "news/get", c => ServerState.News },
            { "text/terms_of_service", c => ServerState.Texts["text/terms_of_service"] },
            { "text/privacy_policy", c => ServerState.Texts["text/privacy_policy"] },
            { "text/specified_commercial_transactions", c => ServerState.Texts["text/specified_commercial_transactions"] },
            { "text/fund_settlement_method", c => ServerState.Texts["text/fund_settlement_method"] },
            { "migration/get", c => new { code = State.IssueMigrationCode(c.NeedUser()) } },
            { "migration/reset", c => ResetMigration(c.NeedUser()) },
            { "migration/apply", c => ApplyMigration(c) },
            { "debug/item_gain", c => ItemGain(c) },
            { "debug/level_up", c => LevelUp(c) },
            { "debug/set_action_point", c => SetUser(c, u => u.ActionPoint = c.Int("action_point")) },
            { "debug/tutorial_reset", c => SetUser(c, u => u.Tutorial = 0) },
            { "debug/tutorial_finish", c => SetUser(c, u => u.Tutorial = 999) },
            { "debug/login_reset", c => new { } },
            { "debug/campaign_code_reset", c => new { } },
            { "debug/invite_reset", c => new { } },
            { "debug/present_send", c => new { } },
            { "debug/cache_clear", c => new { } },
        };

        /// <summary>
        /// Starts the server once on a free 127.0.0.1 port and returns its base URL.
        /// </summary>
        public static string Start()
        {
            lock (Gate)
            {
                if (url == null)
                {
                    WebApplication app = Build(new string[] { "--urls", "http://127.0.0.1:0" });
                    app.Start();
                    url = app.Urls.First();
                }
                return url;
            }
        }

        /// <summary>
        /// Builds the server. Settings (environment or command line): urls, GAMESERVER_VERSION,
        /// GAMESERVER_MAINTENANCE (1 or true), GAMESERVER_MAINTENANCE_SECONDS (how long it lasts),
        /// GAMESERVER_MAINTENANCE_MESSAGE and GAMESERVER_STATE (the file that keeps the accounts).
        /// </summary>
        internal static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:0");
            }
            ApplySettings(builder.Configuration);

            WebApplication app = builder.Build();
            app.MapGet("/images/banner/{name}", (string name) => Banner(name));
            app.MapGet("/support/top/{code}", (string code) => SupportPage(code));
            app.MapGet("/assetbundles/{type}/{name}", (string type, string name) => Bundle(type, name));
            app.Map("/{**path}", (Func<HttpContext, Task<IResult>>)Api);
            return app;
        }

        private static void ApplySettings(IConfiguration config)
        {
            string version = config["GAMESERVER_VERSION"];
            string maintenance = config["GAMESERVER_MAINTENANCE"];
            string message = config["GAMESERVER_MAINTENANCE_MESSAGE"];
            if (!string.IsNullOrEmpty(version))
            {
                State.Version = version;
            }
            if (maintenance == "1" || "true".Equals(maintenance, StringComparison.OrdinalIgnoreCase))
            {
                State.Maintenance = true;
            }
            if (!string.IsNullOrEmpty(message))
            {
                State.MaintenanceMessage = message;
            }
            if (!string.IsNullOrEmpty(config["GAMESERVER_MAINTENANCE_SECONDS"]))
            {
                State.MaintenanceEnd = State.MaintenanceStart.AddSeconds(int.Parse(config["GAMESERVER_MAINTENANCE_SECONDS"]));
            }
            if (!string.IsNullOrEmpty(config["GAMESERVER_STATE"]))
            {
                State.UseFile(config["GAMESERVER_STATE"]);
            }
        }

        private static async Task<IResult> Api(HttpContext context)
        {
            string path = context.Request.Path.Value.TrimStart('/');
            Func<Call, object> api;
            if (!Apis.TryGetValue(path, out api))
            {
                return Results.NotFound();
            }
            string json = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();

            Dictionary<string, object> answer = new Dictionary<string, object>();
            lock (State)
            {
                Call call = new Call(State, context.Request.Headers["Token"].FirstOrDefault(), json);
                answer["result"] = true;
                answer["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                answer["version"] = State.Version;
                bool maintenance = State.Maintenance && DateTime.Now < State.MaintenanceEnd;
                if (maintenance)
                {
                    answer["maintenance"] = new Dictionary<string, object>
                    {
                        { "opened_at", State.MaintenanceStart.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "closed_at", State.MaintenanceEnd.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "type", State.MaintenanceType },
                        { "term_disp_flg", State.MaintenanceTermDisp },
                        { "is_admin", call.IsAdmin },
                        { "message", State.MaintenanceMessage },
                    };
                }
                if (!maintenance || call.IsAdmin)
                {
                    try
                    {
                        // The debug tools answer admin accounts only.
                        if (path.StartsWith("debug/") && !call.IsAdmin)
                        {
                            throw new ApiException(ServerState.ErrorAuth);
                        }
                        answer["data"] = api(call);
                    }
                    catch (ApiException e)
                    {
                        answer["result"] = false;
                        answer["error_code"] = e.Code;
                    }
                    State.Save();
                }
            }
            return Results.Text(JsonSerializer.Serialize(answer, Json), "application/json", Encoding.UTF8);
        }

        private static object NewUser(Call c)
        {
            User user = State.CreateUser(c.Str("uuid"));
            return new { uuid = user.Uuid, password = user.Password };
        }

        private static object Login(Call c)
        {
            string session = State.Login(c.Str("uuid"), c.Str("password"));
            User user = State.FindBySession(session);
            return new { session = session, is_admin = user.IsAdmin, support_code = user.SupportCode, user_id = user.UserId };
        }

        private static object UserInfo(User user)
        {
            return new
            {
                user_id = user.UserId,
                nickname = "Player" + user.UserId,
                level = user.Level,
                action_point = user.ActionPoint,
                max_action_point = 10,
                tutorial = user.Tutorial,
            };
        }

        private static List<object> ItemList(User user)
        {
            List<object> list = new List<object>();
            foreach (KeyValuePair<string, int> item in user.Items)
            {
                list.Add(new { item_id = item.Key, item_type = 3, name = ServerState.ItemNames[item.Key], description = string.Empty, num = item.Value });
            }
            return list;
        }

        private static List<object> ShopList(User user)
        {
            List<object> list = new List<object>();
            foreach (ShopItem item in ServerState.Shop)
            {
                int count;
                user.Purchases.TryGetValue(item.ShopId, out count);
                list.Add(new
                {
                    shop_id = item.ShopId,
                    kind = item.Kind,
                    name = item.Name,
                    description = string.Empty,
                    consume_type = 6,
                    consume_item_id = ServerState.ChargeMedal,
                    consume_item_name = ServerState.ItemNames[ServerState.ChargeMedal],
                    consume_num = item.Price,
                    discount_count = 0,
                    discount_consume_num = 0,
                    limit = 1,
                    limit_term = 0,
                    buy_count = count,
                    shop_goods = new object[] { new { object_id = item.ProductId, name = item.Name, description = string.Empty, num = 1 } },
                });
            }
            return list;
        }

        private static object ShopBuy(Call c)
        {
            string medal;
            ShopItem item = State.Buy(c.NeedUser(), c.Int("shop_id"), out medal);
            return new
            {
                consume_item = new { item_id = medal, name = ServerState.ItemNames[medal], num = item.Price },
            };
        }

        private static object StoreBuy(Call c)
        {
            User user = c.NeedUser();
            int medals;
            string product = c.Str("product_id");
            if (product == null || !ServerState.StoreMedals.TryGetValue(product, out medals))
            {
                throw new ApiException(ServerState.ErrorParam);
            }
            // The receipt must match the store's hash of it for this product, and is taken once.
            string receipt = c.Str("origin_json");
            if (receipt == null || c.Str("signature") != Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(receipt)))
                || !receipt.Contains("\"productId\":\"" + product + "\"") || !State.UsedReceipts.Add(receipt))
            {
                throw new ApiException(ServerState.ErrorParam);
            }
            State.GainItem(user, ServerState.ChargeMedal, medals);
            return ItemList(user);
        }

        private static object ResetMigration(User user)
        {
            State.ResetMigrationCode(user);
            return new { };
        }

        private static object ApplyMigration(Call c)
        {
            User user = State.ApplyMigrationCode(c.Str("code"), c.Str("uuid"));
            return new { uuid = user.Uuid, password = user.Password };
        }

        private static object ItemGain(Call c)
        {
            User user = c.NeedUser();
            State.GainItem(user, c.Str("item_id"), c.Int("num"));
            return ItemList(user);
        }

        private static object LevelUp(Call c)
        {
            User user = c.NeedUser();
            user.Level = c.Str("level") != null ? c.Int("level") : user.Level + 1;
            return UserInfo(user);
        }

        private static object SetUser(Call c, Action<User> change)
        {
            User user = c.NeedUser();
            change(user);
            return UserInfo(user);
        }

        private static IResult SupportPage(string code)
        {
            lock (State)
            {
                if (State.FindBySupportCode(code) == null)
                {
                    return Results.NotFound();
                }
            }
            string html = "<html><head><title>Support</title></head><body><h1>Support</h1><p>Support code: " + code + "</p></body></html>";
            return Results.Content(html, "text/html", Encoding.UTF8);
        }

        private static IResult Bundle(string type, string name)
        {
            if (type != "dev" && type != "release")
            {
                return Results.NotFound();
            }
            if (name == "list.json")
            {
                return Results.Text(JsonSerializer.Serialize(new { bundles = Bundles }), "application/json");
            }
            if (!Bundles.Contains(name))
            {
                return Results.NotFound();
            }
            return Results.Bytes(Encoding.UTF8.GetBytes("bundle " + name), "application/octet-stream");
        }

        private static IResult Banner(string name)
        {
            string color;
            if (!ServerState.Banners.TryGetValue(name, out color))
            {
                return Results.NotFound();
            }
            return Results.Bytes(Png(64, 32, Convert.FromHexString(color)), "image/png");
        }

        /// <summary>
        /// A plain RGB PNG of one colour, darkening from left to right.
        /// </summary>
        private static byte[] Png(int width, int height, byte[] rgb)
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        foreach (byte c in rgb)
                        {
                            zlib.WriteByte((byte)(c * (2 * width - x) / (2 * width)));
                        }
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            BigEndian(chunk, chunk.Length - 4, ~crc);
            png.Write(chunk);
        }

        private static void BigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public static class Program
    {
        /// <summary>
        /// Runs the stand-in on its own (--urls, GAMESERVER_* settings) until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            WebApplication app = StandIn.Build(args);
            app.Start();
            Console.WriteLine("Game server stand-in listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }
}
