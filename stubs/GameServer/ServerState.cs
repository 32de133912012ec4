// The game server stand-in: its in-memory state (users, sessions, items, purchases, migration
// codes, the maintenance and version switches) and its master data (items, shop, news, texts).
using System.Security.Cryptography;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// One account, as the server keeps it.
    /// </summary>
    public class User
    {
        public int UserId;
        public string Uuid;
        public string Password;
        public string DeviceId;
        public string SupportCode;
        public string MigrationCode;
        public bool IsAdmin;
        public int Level = 1;
        public int ActionPoint = 10;
        public int Tutorial;
        public Dictionary<string, int> Items = new Dictionary<string, int>();
        public Dictionary<int, int> Purchases = new Dictionary<int, int>();
    }

    /// <summary>
    /// A shop master entry: a product the shop sells for medals (0 = free).
    /// </summary>
    internal class ShopItem
    {
        public int ShopId;
        public int Kind;
        public string ProductId;
        public string Name;
        public int Price;

        public ShopItem(int shopId, int kind, string productId, string name, int price)
        {
            ShopId = shopId;
            Kind = kind;
            ProductId = productId;
            Name = name;
            Price = price;
        }
    }

    /// <summary>
    /// An answer with result false and this error_code.
    /// </summary>
    internal class ApiException : Exception
    {
        public int Code;

        public ApiException(int code) : base("error " + code)
        {
            Code = code;
        }
    }

    public class ServerState
    {
        internal const int ErrorAuth = 100001;
        internal const int ErrorParam = 100002;
        internal const int ErrorNotEnoughMoney = 104001;
        internal const string ChargeMedal = "I9000001";
        internal const string FreeMedal = "I9000002";
        internal const int KindCharacter = 3;
        internal const int KindPackage = 4;

        /// <summary>
        /// When on, every answer until MaintenanceEnd carries "maintenance"; only admin users are
        /// let through.
        /// </summary>
        public bool Maintenance;
        public DateTime MaintenanceStart = DateTime.Now;
        public DateTime MaintenanceEnd = DateTime.Now.AddHours(2);
        public int MaintenanceType = 1;
        public int MaintenanceTermDisp = 1;
        public string MaintenanceMessage = "The server is under maintenance.";

        /// <summary>
        /// The version every answer carries; a newer one than the game's makes it reload.
        /// </summary>
        public string Version = "0.0.26";

        private readonly List<User> users = new List<User>();
        internal readonly HashSet<string> UsedReceipts = new HashSet<string>();
        private readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
        private readonly Dictionary<string, User> migrationCodes = new Dictionary<string, User>();
        private static readonly JsonSerializerOptions FileJson = new JsonSerializerOptions { IncludeFields = true };
        private string file;
        private string saved;

        internal static readonly Dictionary<string, string> ItemNames = new Dictionary<string, string>
        {
            { "I9000001", "Medal (paid)" },
            { "I9000002", "Medal (free)" },
            { "I9000003", "Coin" },
            { "I0000006", "50:50" },
            { "I0000007", "Audience" },
        };

        internal static readonly Dictionary<string, int> StoreMedals = new Dictionary<string, int>
        {
            { "medal_100", 100 },
            { "medal_550", 550 },
            { "medal_1200", 1200 },
        };

        internal static readonly List<ShopItem> Shop = new List<ShopItem>
        {
            new ShopItem(1, KindPackage, "ModelPack01", "Model Pack 01", 0),
            new ShopItem(2, KindPackage, "ModelPack02", "Model Pack 02", 100),
            new ShopItem(3, KindPackage, "StampPack01", "Stamp Pack 01", 0),
            new ShopItem(4, KindPackage, "StampPack02", "Stamp Pack 02", 150),
            new ShopItem(5, KindPackage, "FramePack01", "Frame Pack 01", 0),
            new ShopItem(6, KindPackage, "CharaPack01", "Character Pack 01", 0),
            new ShopItem(12, KindPackage, "PenPack01", "Pen Pack 01", 0),
            new ShopItem(7, KindCharacter, "Model01", "Model 01", 0),
            new ShopItem(8, KindCharacter, "Model02", "Model 02", 0),
            new ShopItem(9, KindCharacter, "Model03", "Model 03", 200),
            new ShopItem(10, KindCharacter, "Chara01", "Character 01", 0),
            new ShopItem(11, KindCharacter, "Chara02", "Character 02", 50),
        };

        internal static readonly Dictionary<string, string> Banners = new Dictionary<string, string>
        {
            { "banner01.png", "F08040" },
        };

        internal static readonly object[] News =
        {
            new { id = 1, kind = 5, title = "Welcome", text = "Thank you for playing. Take photos with your favourite models!", force_view = 1, banner_id = 0, date = "2016/04/01", image = "", url = "" },
            new { id = 2, kind = 6, title = "New stamps", text = "A new stamp pack is in the shop.", force_view = 1, banner_id = 1, date = "2016/04/02", image = "banner01.png", url = "http://gameapi.example/images/banner/banner01.png" },
            new { id = 3, kind = 7, title = "Maintenance notice", text = "A short maintenance is planned next week.", force_view = 0, banner_id = 0, date = "2016/04/03", image = "", url = "" },
        };

        internal static readonly Dictionary<string, object> Texts = new Dictionary<string, object>
        {
            { "text/terms_of_service", new { title = "Terms of Service", text = "By using this app you agree to these terms. Do not misuse the service." } },
            { "text/privacy_policy", new { title = "Privacy Policy", text = "We keep only the data needed to run the service and never sell it." } },
            { "text/specified_commercial_transactions", new { title = "Specified Commercial Transactions Act", text = "Seller, prices and payment terms are shown in the medal shop." } },
            { "text/fund_settlement_method", new { title = "Payment Services Act", text = "Paid medals have no expiry and are not refunded." } },
        };

        internal static readonly object Config = new
        {
            ap_rcover_second = 60,
            ap_recover_point = 10,
            present_limit_count = 50,
            information_max_view_count = 5,
            answer_time_limit = 60,
        };

        /// <summary>
        /// Keeps the accounts (with their items, purchases and codes) in this JSON file: loads what
        /// it holds, if it exists; Save writes them back.
        /// </summary>
        internal void UseFile(string path)
        {
            file = path;
            if (File.Exists(path))
            {
                saved = File.ReadAllText(path);
                users.AddRange(JsonSerializer.Deserialize<List<User>>(saved, FileJson));
                foreach (User user in users.FindAll(u => u.MigrationCode != null))
                {
                    migrationCodes[user.MigrationCode] = user;
                }
            }
        }

        /// <summary>
        /// Writes the accounts to the file, when one is in use and they changed.
        /// </summary>
        internal void Save()
        {
            string json = file != null ? JsonSerializer.Serialize(users, FileJson) : null;
            if (json != saved)
            {
                File.WriteAllText(file, json);
                saved = json;
            }
        }

        /// <summary>
        /// The account with this uuid, or null.
        /// </summary>
        public User FindUser(string uuid)
        {
            return users.Find(u => u.Uuid == uuid);
        }

        internal User FindBySession(string session)
        {
            User user;
            return session != null && sessions.TryGetValue(session, out user) ? user : null;
        }

        internal User FindBySupportCode(string code)
        {
            return users.Find(u => u.SupportCode == code);
        }

        internal User CreateUser(string deviceId)
        {
            User user = new User();
            user.UserId = users.Count + 1;
            user.Uuid = Guid.NewGuid().ToString("N");
            user.Password = NewToken();
            user.DeviceId = deviceId;
            user.SupportCode = NewCode(8);
            users.Add(user);
            return user;
        }

        internal string Login(string uuid, string password)
        {
            User user = FindUser(uuid);
            if (user == null || user.Password != password)
            {
                throw new ApiException(ErrorAuth);
            }
            string session = NewToken();
            sessions[session] = user;
            return session;
        }

        internal string IssueMigrationCode(User user)
        {
            ResetMigrationCode(user);
            user.MigrationCode = NewCode(10);
            migrationCodes[user.MigrationCode] = user;
            return user.MigrationCode;
        }

        internal void ResetMigrationCode(User user)
        {
            if (user.MigrationCode != null)
            {
                migrationCodes.Remove(user.MigrationCode);
                user.MigrationCode = null;
            }
        }

        /// <summary>
        /// Hands the code's account to a new device: the code is used up and the account gets a new
        /// password, so the old device can no longer log in.
        /// </summary>
        internal User ApplyMigrationCode(string code, string deviceId)
        {
            User user;
            if (code == null || !migrationCodes.TryGetValue(code, out user))
            {
                throw new ApiException(ErrorParam);
            }
            ResetMigrationCode(user);
            user.Password = NewToken();
            user.DeviceId = deviceId;
            return user;
        }

        internal int ItemCount(User user, string itemId)
        {
            int num;
            return user.Items.TryGetValue(itemId, out num) ? num : 0;
        }

        internal void GainItem(User user, string itemId, int num)
        {
            if (itemId == null || !ItemNames.ContainsKey(itemId))
            {
                throw new ApiException(ErrorParam);
            }
            user.Items[itemId] = ItemCount(user, itemId) + num;
        }

        /// <summary>
        /// Buys a shop item with the free medals when they cover the price, else with the charge
        /// medals; fails when neither does. medal is the item that paid.
        /// </summary>
        internal ShopItem Buy(User user, int shopId, out string medal)
        {
            ShopItem item = Shop.Find(s => s.ShopId == shopId);
            if (item == null)
            {
                throw new ApiException(ErrorParam);
            }
            medal = ItemCount(user, FreeMedal) >= item.Price ? FreeMedal : ChargeMedal;
            if (ItemCount(user, medal) < item.Price)
            {
                throw new ApiException(ErrorNotEnoughMoney);
            }
            if (item.Price > 0)
            {
                user.Items[medal] = ItemCount(user, medal) - item.Price;
            }
            int count;
            user.Purchases.TryGetValue(shopId, out count);
            user.Purchases[shopId] = count + 1;
            return item;
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        private static string NewCode(int length)
        {
            return RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", length);
        }
    }
}
