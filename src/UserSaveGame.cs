using System;

/// <summary>
/// The user's account part of the save.
/// </summary>
[Serializable]
public class UserSaveGame
{
    public UserInfo user = new UserInfo();

    public UserInfo GetUserInfo()
    {
        return user;
    }
}
