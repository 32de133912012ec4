/// <summary>
/// Friend list master kept on UserDataModel; nothing in the game loads or reads it.
/// </summary>
public class FriendContainer
{
}
