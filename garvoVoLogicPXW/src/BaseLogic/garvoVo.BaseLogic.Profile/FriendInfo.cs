using System;

namespace garvoVo.BaseLogic.Profile
{
    /// <summary>
    /// One side of a friendship: UserId's view of FriendId. AcceptedSelf is true once UserId asked
    /// for or accepted the friendship. Also sent to the server to ask for or answer a friendship.
    /// </summary>
    public class FriendInfo
    {
        public Guid UserId { get; set; }
        public Guid FriendId { get; set; }
        public bool AcceptedSelf { get; set; }
    }
}
