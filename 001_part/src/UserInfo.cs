using System;

/// <summary>
/// Who the user is.
/// </summary>
[Serializable]
public class UserInfo
{
    public string Username;
}
