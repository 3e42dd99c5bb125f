/// <summary>
/// Holds a single constant in an enum: eInvitedFriendNumMax is 3.
/// </summary>
public enum  eArmageddon
{
    eInvitedFriendNumMax = 3,
}
