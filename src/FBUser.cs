using System.Collections.Generic;

/// <summary>
/// The Graph API's answer to "/me?fields=id,name,picture,friends", as JsonReader reads it.
/// </summary>
public class FBUser
{
    public string name;
    public FBPicture picture;
    public FBFriends friends;
}

public class FBPicture
{
    public FBPictureData data;
}

public class FBPictureData
{
    public string url;
}

/// <summary>
/// The friends who also play the game; only their count is read.
/// </summary>
public class FBFriends
{
    public List<FBFriend> data;
}

/// <summary>
/// One friend who plays; nothing of it is read.
/// </summary>
public class FBFriend
{
}
