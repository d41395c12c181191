// Stand-in for the social SDK (Facebook.Unity): a sign-in that always succeeds and an in-memory graph for the one player.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string RawResult { get; }
        string Error { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal class StandInResult : IGraphResult, ILoginResult, IAppRequestResult
    {
        public StandInResult(string rawResult, string error = null)
        {
            RawResult = rawResult;
            Error = error;
        }

        public string RawResult { get; }
        public string Error { get; }
    }

    public static class FB
    {
        private static readonly List<(string id, string message, string data)> requests = new List<(string, string, string)>();
        private static int? score;
        private static int lastRequestId;

        public static bool IsLoggedIn { get; private set; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            IsLoggedIn = true;
            // Permissions are ignored and no dialog appears; the callback runs at once, where the
            // SDK calls back only after the user answers its login dialog.
            callback?.Invoke(Ok(new { access_token = "stand-in" }));
        }

        /// <summary>
        /// The callback runs synchronously, before API returns, with an answer built from the
        /// in-memory graph; the SDK sends the query to the Graph API over the network and calls
        /// back later.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) =>
            callback?.Invoke(Answer(query ?? "", method, formData));

        // In this one-player graph a request the player sends arrives in the player's own inbox.
        public static void AppRequest(string message, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Fail("not logged in"));
                return;
            }
            string id = (++lastRequestId).ToString();
            requests.Add((id, message, data));
            callback?.Invoke(Ok(new { request = id }));
        }

        private static StandInResult Answer(string query, HttpMethod method, IDictionary<string, string> form)
        {
            if (!IsLoggedIn)
                return Fail("not logged in");
            string[] parts = query.Split('?', 2);
            string path = parts[0].Trim('/');
            IEnumerable<string> fields = parts.Length < 2 ? Enumerable.Empty<string>()
                : parts[1].Split('&').Where(p => p.StartsWith("fields=")).SelectMany(p => p.Substring(7).Split(','));
            if (method == HttpMethod.GET && path == "me" && fields.Contains("scores"))
            {
                object[] data = score == null ? new object[0] : new object[] { new { score = score.Value, user = new { id = "me" } } };
                return Ok(new { id = "me", scores = new { data } });
            }
            if (method == HttpMethod.POST && path == "me/scores" && form != null && form.TryGetValue("score", out string text) && int.TryParse(text, out int posted))
            {
                score = posted;
                return Ok(new { success = true });
            }
            if (method == HttpMethod.GET && path == "me/apprequests")
                return Ok(new { data = requests.Select(r => new { id = r.id, message = r.message, data = r.data, from = new { id = "me" } }) });
            if (method == HttpMethod.DELETE && path.Length > 0)
                return requests.RemoveAll(r => r.id == path) > 0 ? Ok(new { success = true }) : Fail("unknown request");
            return Fail("unsupported");
        }

        private static StandInResult Ok(object answer) => new StandInResult(JsonSerializer.Serialize(answer));
        private static StandInResult Fail(string error) => new StandInResult("{}", error);

        internal static void Reset()
        {
            IsLoggedIn = false;
            score = null;
            lastRequestId = 0;
            requests.Clear();
        }
    }
}
