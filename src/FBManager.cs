/*
 * Wraps the Facebook SDK calls the game uses. It logs in with profile and friends read
 * permissions, sends invites and lives as app requests tagged by their data field, collects
 * received lives, and posts a score. Results arrive in callbacks, most of which only log the error
 * or the raw response.
 */
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The social side of the game: sign-in, invites, lives sent between friends and the player's score.
/// </summary>
public class FBManager : Singleton<FBManager>
{
    public bool IsFBLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void LogIn()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, LogInCallback);
    }

    private void LogInCallback(ILoginResult result)
    {
        // The login type is set only when the SDK reports logged in; otherwise the error is
        // logged.
        if (FB.IsLoggedIn)
        {
            GameConstants.Instance.currentLoginType = LoginType.FACEBOOK;
        }
        Debug.Log("Login : " + (FB.IsLoggedIn ? "done" : result.Error));
    }

    public void AppInvite()
    {
        FB.AppRequest("Come and play with me!", data: "invite", title: "Invite", callback: AppRequestCallback);
    }

    /// <summary>
    /// Sends a life to friends.
    /// </summary>
    public void SendGift()
    {
        // The data value 'life' is what AppRequestsCallback later looks for when granting lives.
        FB.AppRequest("A life for you!", data: "life", title: "Send a life", callback: AppRequestCallback);
    }

    private void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("App Request : " + (result.Error ?? result.RawResult));
    }

    /// <summary>
    /// Collects the lives that friends sent: one life each, and each request is deleted once taken.
    /// </summary>
    public void GetAppRequestsDatas()
    {
        FB.API("/me/apprequests", HttpMethod.GET, AppRequestsCallback);
    }

    private void AppRequestsCallback(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError(result.Error);
            return;
        }
        JSONNode requests = JSON.Parse(result.RawResult)["data"];
        for (int i = 0; i < requests.Count; i++)
        {
            // Only requests tagged 'life' count, and invites and others are left alone. The life
            // is added at once, before the delete's result arrives.
            if (requests[i]["data"].Value == "life")
            {
                GameConstants.Instance.CurrentLife++;
                Debug.Log("Life collected from a friend");
                FB.API("/" + requests[i]["id"].Value, HttpMethod.DELETE, GraphCallback);
            }
        }
    }

    public void PostScore(int score)
    {
        var scoreData = new Dictionary<string, string>();
        // The score is sent as a string form field.
        scoreData.Add("score", score.ToString());
        FB.API("/me/scores/", HttpMethod.POST, GraphCallback, scoreData);
    }

    private void GraphCallback(IGraphResult result)
    {
        Debug.Log(result.Error ?? result.RawResult);
    }
}
