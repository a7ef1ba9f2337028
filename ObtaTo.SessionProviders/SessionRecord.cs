using System;

namespace ObtaTo.SessionProviders
{
    /// <summary>
    /// One stored session: its lock, its expiry and its serialized items.
    /// </summary>
    public class SessionRecord
    {
        public DateTime Expires;
        public DateTime LockDate;
        public int LockId;
        public int Timeout;
        public bool Locked;
        public int Flags;
        public string Items;
    }
}
