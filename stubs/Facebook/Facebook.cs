// Stand-in for the Facebook SDK, a sign-in service: a plain stand-in that answers from a local
// account the host sets (FB.LocalAccount). With no account a login is cancelled; a payment is
// always unpaid. Graph requests answer from the account's fields and friends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    internal class Result : ILoginResult, IGraphResult, IAppLinkResult, IAppRequestResult, IAppInviteResult, IShareResult, IPayResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public string Url { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; } = new string[0];
        public string PostId { get; set; }
        public long ErrorCode { get; set; }

        public static Result Of(object body) { return new Result { RawResult = JsonSerializer.Serialize(body) }; }
        public static Result Failed(string error) { return new Result { Error = error, RawResult = JsonSerializer.Serialize(new { error }) }; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    /// <summary>
    /// The local account the stand-in answers from.
    /// </summary>
    public class FacebookAccount
    {
        public string Id = "";
        public string Name = "";
        public string FirstName = "";
        public string Email = "";
        public string Gender = "";
        public int AgeMin;
        public int AgeMax;
        public string Currency = "USD";
        public List<string> FriendsWhoPlay = new List<string>();
        public List<string> FriendsWhoDontPlay = new List<string>();
    }

    public static class FB
    {
        private static readonly List<string> Requests = new List<string>();
        private static int _nextId = 1;

        private static FacebookAccount _localAccount;

        /// <summary>
        /// The account signed in on this device; another account, or none, signs the old one out.
        /// </summary>
        public static FacebookAccount LocalAccount
        {
            get { return _localAccount; }
            set
            {
                if (value?.Id != _localAccount?.Id)
                    AccessToken.CurrentAccessToken = null;
                _localAccount = value;
            }
        }
        public static string AppId { get; set; } = "";
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// The SDK initializes asynchronously, but this stub sets IsInitialized at once and calls
        /// onInitComplete before returning. onHideUnity is never called.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[Facebook] initialized");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// ActivateApp only writes to the log here; the SDK reports an app-activation event.
        /// </summary>
        public static void ActivateApp() { Debug.Log("[Facebook] app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>
        /// Unlike the SDK, no login dialog is shown. With a local account the login succeeds at
        /// once, adding the requested permissions to those already granted; with none it is
        /// cancelled.
        /// </summary>
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (LocalAccount == null)
            {
                Debug.Log("[Facebook] login cancelled");
                callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            var granted = (AccessToken.CurrentAccessToken?.Permissions ?? new string[0]).Union(permissions).ToArray();
            AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalAccount.Id, TokenString = Guid.NewGuid().ToString("N"), Permissions = granted };
            Debug.Log("[Facebook] logged in as " + LocalAccount.Name + " with " + string.Join(", ", granted));
            var result = Result.Of(new { user_id = LocalAccount.Id, permissions = string.Join(",", granted) });
            result.AccessToken = AccessToken.CurrentAccessToken;
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] logged out");
        }

        /// <summary>
        /// A Graph request, answered from the local account.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Unlike the SDK, the query never goes over the network. formData is ignored, and
            // Graph builds the answer from the local account.
            Debug.Log("[Facebook] " + method + " " + query);
            callback?.Invoke(Graph(query, method));
        }

        private static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
                return Result.Failed("An active access token must be used to query information about the current user.");
            var account = LocalAccount;
            var path = query.Split('?')[0];
            if (method == HttpMethod.DELETE)
                return Requests.Remove(path) ? Result.Of(new { success = true }) : Result.Failed("Unknown request " + path);
            if (method == HttpMethod.POST)
                return Result.Of(new { id = (_nextId++).ToString() });
            switch (path)
            {
                case "me/permissions":
                    return Result.Of(new { data = AccessToken.CurrentAccessToken.Permissions.Select(p => new { permission = p, status = "granted" }) });
                case "me":
                    return Result.Of(new
                    {
                        id = account.Id, name = account.Name, first_name = account.FirstName, gender = account.Gender, email = account.Email,
                        currency = new { user_currency = account.Currency }, third_party_id = "tp" + account.Id,
                        age_range = new { min = account.AgeMin, max = account.AgeMax }
                    });
                case "me/friends":
                    return Result.Of(new { data = account.FriendsWhoPlay.Select((name, i) => new { id = "f" + i, name }) });
                case "me/invitable_friends":
                    return Result.Of(new { data = account.FriendsWhoDontPlay.Select((name, i) => new { id = "i" + i, name }) });
                case "me/apprequests":
                    return Result.Of(new { data = Requests.Select(id => new { id }) });
            }
            if (path.EndsWith("/picture"))
            {
                var size = query.Split('?').Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                var result = Result.Of(new { data = new { width = size["width"], height = size["height"] } });
                result.Texture = new Texture2D(size["width"], size["height"]);
                return result;
            }
            return Result.Failed("Unknown path " + path);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // The SDK gives the app link the app was opened with; here the URL is built from
            // AppId.
            var url = "https://fb.me/" + AppId;
            callback?.Invoke(new Result { Url = url, RawResult = JsonSerializer.Serialize(new { url }) });
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // filters, excludeIds, maxRecipients, data and title are ignored, and no request
            // dialog appears as it would with the SDK.
            Request(message, to, callback);
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            // actionType, objectId, data and title are ignored here.
            Request(message, to, callback);
        }

        private static void Request(string message, IEnumerable<string> to, FacebookDelegate<IAppRequestResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Result.Failed("not logged in"));
                return;
            }
            var requestId = "r" + _nextId++;
            Requests.Add(requestId);
            var recipients = (to ?? LocalAccount.FriendsWhoPlay).ToArray();
            Debug.Log("[Facebook] app request '" + message + "' to " + string.Join(", ", recipients));
            callback?.Invoke(new Result { RequestID = requestId, To = recipients, RawResult = JsonSerializer.Serialize(new { request = requestId, to = recipients }) });
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // Title, description and photo are ignored, and no share dialog opens as it would with
            // the SDK.
            Share(contentURL, callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null,
            string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            // Only link is used; the other feed fields are ignored.
            Share(link, callback);
        }

        private static void Share(Uri link, FacebookDelegate<IShareResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            var postId = LocalAccount.Id + "_" + _nextId++;
            Debug.Log("[Facebook] shared " + link + " as post " + postId);
            callback?.Invoke(new Result { PostId = postId, RawResult = JsonSerializer.Serialize(new { id = postId }) });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("[Facebook] app invite " + appLinkUrl);
                callback?.Invoke(IsLoggedIn ? Result.Of(new { didComplete = true }) : new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
            }
        }

        public static class Canvas
        {
            /// <summary>
            /// Payments are never made here: the answer is always unpaid.
            /// </summary>
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                // No payment dialog opens, unlike with the SDK.
                Debug.Log("[Facebook] payment for " + product + " unpaid");
                callback?.Invoke(new Result { Error = "unpaid", ErrorCode = 1383003, RawResult = JsonSerializer.Serialize(new { error_code = 1383003, error_message = "unpaid" }) });
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>
    /// JSON into dictionaries, lists, strings, longs, doubles and booleans.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                // A null string makes JsonDocument.Parse throw ArgumentNullException, which the
                // JsonException catch does not handle; MiniJSON returns null for it.
                using (var document = JsonDocument.Parse(json))
                    return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out var l) ? (object)l : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
    }
}
