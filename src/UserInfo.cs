using System;

/// <summary>
/// Who the user is.
/// </summary>
[Serializable]
public class UserInfo
{
    public string Username;
    /// <summary>
    /// The user's id on the game's server.
    /// </summary>
    public string userId = Guid.NewGuid().ToString();

    public string GetUserId(bool _unused = true)
    {
        return userId;
    }
}
