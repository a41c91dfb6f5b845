using System;

namespace SQLite
{
    /// <summary>
    /// These flags combine bitwise. AllImplicit is ImplicitPK | ImplicitIndex.
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        AllImplicit = 3,
        AutoIncPK = 4,
    }

    /// <summary>
    /// These values follow SQLite's native open flags, so they must not be renumbered.
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// This value is ProtectionComplete | ProtectionCompleteUnlessOpen as a bit pattern, so
        /// test it by equality, not with HasFlag.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000,
    }
}
