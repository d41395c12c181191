/*
 * Serializable data holder for a user's ID, name and picture URL, with an optional score and
 * ranking and four placement flags that the constructors never set.
 */
using UnityEngine;

[System.Serializable]
public class PublicUser
{
    public string UserID;
    public string UserName;
    public string UserPicURL;

    public float UserScore;
    public int UserRanking;

    public bool isFirst;
    public bool isSecond;
    public bool isThird;
    public bool isPlayer;

    /// <summary>
    /// This overload leaves UserScore and UserRanking at 0 and every flag false.
    /// </summary>
    public PublicUser(string userId, string userName, string userPicURL)
    {
        UserID = userId;
        UserName = userName;
        UserPicURL = userPicURL;

    }

    public PublicUser(string userId, string userName, string userPicURL, float userScore, int userRanking)
    {
        UserID = userId;
        UserName = userName;
        UserPicURL = userPicURL;
        UserScore = userScore;
        UserRanking = userRanking;
       
    }
}
