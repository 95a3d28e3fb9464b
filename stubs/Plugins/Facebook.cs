// Stand-in for the Facebook SDK (namespace Facebook.Unity), with no network: a plain local user.
// Init and login succeed at once (login sets IsLoggedIn), graph calls answer the local user's own
// data ("me": id and name; "me/picture": a blank picture) and ShareLink prints the link and succeeds.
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

    /// <summary>
    /// The SDK's HttpMethod also has POST and DELETE; this stub has only GET.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        /// <summary>null on success.</summary>
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        /// <summary>The picture that a picture request answers.</summary>
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    /// <summary>
    /// This AccessToken carries none of the SDK's token data, such as the token string, user id,
    /// permissions or expiry.
    /// </summary>
    public class AccessToken
    {
        /// <summary>The signed-in user's token; null when nobody is signed in.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        const string UserId = "100000000000001";
        const string UserName = "Local User";

        static int posts;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        static void Log(string msg)
        {
            Debug.Log("Facebook | " + msg);
        }

        static void RequireInit(string call)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("FB." + call + ": FB.Init() has not been called");
            }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Init completes here before it returns, calling onInitComplete at once, and ignores
            // onHideUnity and authResponse.
            IsInitialized = true;
            Log("initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            RequireInit("ActivateApp");
            Log("app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // No login dialog is shown, and the login never fails or is cancelled. Every asked
            // permission is reported as granted.
            RequireInit("LogInWithReadPermissions");
            List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
            AccessToken.CurrentAccessToken = new AccessToken();
            Log("logged in as " + UserName + " (" + UserId + ")");
            Dictionary<string, object> answer = new Dictionary<string, object>
            {
                { "user_id", UserId },
                { "access_token", "local-token-" + UserId },
                { "granted_permissions", string.Join(",", granted) }
            };
            if (callback != null) callback(new Result(answer));
        }

        /// <summary>
        /// Answers "me" (with the asked fields among id and name; both by default) and "me/picture"
        /// (a blank picture) for a signed-in user; anything else is an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Answered locally with no Graph API request. The method and formData are ignored.
            RequireInit("API");
            Result result = Graph(query ?? "");
            Log("graph " + method + " " + query + ": " + (result.Error ?? result.RawResult));
            if (callback != null) callback(result);
        }

        static Result Graph(string query)
        {
            if (!IsLoggedIn)
            {
                return new Result("An active access token must be used to query information about the current user.");
            }
            string[] parts = query.Split(new[] { '?' }, 2);
            string path = parts[0].Trim('/');
            List<string> fields = new List<string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    if (pair.StartsWith("fields="))
                    {
                        fields.AddRange(Uri.UnescapeDataString(pair.Substring(7)).Split(',').Select(f => f.Trim()));
                    }
                }
            }
            if (path == "me" || path == UserId)
            {
                Dictionary<string, object> profile = new Dictionary<string, object>
                {
                    { "id", UserId },
                    { "name", UserName }
                };
                if (fields.Count == 0)
                {
                    fields.Add("id");
                    fields.Add("name");
                }
                Dictionary<string, object> answer = new Dictionary<string, object>();
                foreach (string field in fields)
                {
                    object value;
                    if (profile.TryGetValue(field, out value)) answer[field] = value;
                }
                if (!answer.ContainsKey("id")) answer["id"] = UserId;
                return new Result(answer);
            }
            if (path == "me/picture" || path == UserId + "/picture")
            {
                return new Result(new Dictionary<string, object>()) { Texture = new Texture2D(64, 64) };
            }
            return new Result("Unsupported graph path here: " + path);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // No share dialog opens, and the share always succeeds with a made-up post id.
            // contentDescription and photoURL are ignored.
            RequireInit("ShareLink");
            string link = contentURL == null ? "" : contentURL.ToString();
            string postId = UserId + "_" + (++posts);
            Log("shared " + link + " (\"" + contentTitle + "\"), post " + postId);
            if (callback != null) callback(new Result(new Dictionary<string, object> { { "postId", postId } }) { PostId = postId });
        }

        class Result : ILoginResult, IGraphResult, IShareResult
        {
            public string Error { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }
            public Texture2D Texture { get; set; }
            public string PostId { get; set; }

            public Result(Dictionary<string, object> answer)
            {
                ResultDictionary = answer;
                RawResult = JsonSerializer.Serialize(answer);
            }

            public Result(string error)
            {
                Error = error;
                ResultDictionary = new Dictionary<string, object>();
                RawResult = "";
            }
        }
    }
}
