// Stand-in for the Facebook Unity SDK (Facebook.Unity): signs in a local test user, no network.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IAppRequestResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string TokenString;
        public string UserId;
        public IEnumerable<string> Permissions;
    }

    public record AppEventRecord(string Name, float? ValueToSum, Dictionary<string, object> Parameters);
    public record AppRequestRecord(string Id, string Message, string[] To, string Data, string Title);
    public record GraphPostRecord(string Query, IDictionary<string, string> Fields);

    public static class FB
    {
        // The local test user's id, and the friends that /me/invitable_friends lists.
        public static string TestUserId = "1000000001";
        public static List<string[]> InvitableFriends = new List<string[]>
        {
            new[] { "2000000001", "Alice" }, new[] { "2000000002", "Bruno" },
            new[] { "2000000003", "Chloe" }, new[] { "2000000004", "Dmitri" },
        };

        public static readonly List<AppEventRecord> AppEvents = new List<AppEventRecord>();
        public static readonly List<AppRequestRecord> AppRequests = new List<AppRequestRecord>();
        public static readonly List<GraphPostRecord> Posts = new List<GraphPostRecord>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>
        /// Calls back at once and reads no app id; the SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

        /// <summary>
        /// Always succeeds at once as the test user and keeps earlier permissions; the SDK shows a
        /// dialog the user can cancel.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IEnumerable<string> granted = AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>();
            AccessToken.CurrentAccessToken = new AccessToken
            {
                TokenString = "local-token-" + TestUserId,
                UserId = TestUserId,
                Permissions = granted.Union(permissions).ToList(),
            };
            callback?.Invoke(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        // The Graph API's /<uid>/picture: every user's picture is a blank 50x50 PNG placeholder here.
        public static byte[] Picture(string uid) { return System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAQAAAC0NkA6AAAAHElEQVR42u3BMQEAAADCoPVPbQ0PoAAAAACAPwMTugABG+B/VQAAAABJRU5ErkJggg=="); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            AppEvents.Add(new AppEventRecord(logEvent, valueToSum, parameters ?? new Dictionary<string, object>()));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // Without recipients the real dialog lets the user pick; the test user picks every invitable friend.
            string[] recipients = (to ?? InvitableFriends.Select(f => f[0])).ToArray();
            string id = "req_" + (AppRequests.Count + 1);
            AppRequests.Add(new AppRequestRecord(id, message, recipients, data, title));
            var r = new Result { RequestID = id, To = recipients };
            r.ResultDictionary["request"] = id;
            r.ResultDictionary["to"] = string.Join(",", recipients);
            callback?.Invoke(r);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var r = new Result();
            // Any other GET query gives an empty result with no error, and DELETE is ignored; the
            // SDK sends these to the Graph API.
            if (!IsLoggedIn)
                r.Error = "An active access token must be used to query information about the current user.";
            else if (method == HttpMethod.GET && query.TrimStart('/').StartsWith("me/invitable_friends"))
                r.ResultDictionary["data"] = InvitableFriends.Select(f => (object)new Dictionary<string, object> { { "id", f[0] }, { "first_name", f[1] }, { "name", f[1] } }).ToList();
            else if (method == HttpMethod.POST)
            {
                Posts.Add(new GraphPostRecord(query, new Dictionary<string, string>(formData ?? new Dictionary<string, string>())));
                r.ResultDictionary["id"] = TestUserId + "_" + Posts.Count;
            }
            callback?.Invoke(r);
        }
    }
}
