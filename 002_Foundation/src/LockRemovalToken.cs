using System;

namespace Foundation
{
  /// <summary>
  /// Provides a token which implements a callback to release an object lock.
  /// </summary>
  public class LockRemovalToken : ILockRemovalToken
  {
    private Guid _key;

    private Action<Guid> _releaseWith;

    /// <summary>
    /// Creates a new instance of the <see cref="LockRemovalToken"/> class with a specified release callback.
    /// </summary>
    /// <param name="releaseWith">The release with.</param>
    /// <param name="key">The token identifier.</param>
    /// <param name="singleUse">if set to <c>true</c> [single use].</param>
    public LockRemovalToken(Action<Guid> releaseWith, Guid key, bool singleUse)
    {
      _key = key;
      _releaseWith = releaseWith;
      SingleUseOnly = singleUse;
    }

    /// <summary>
    /// Gets a value indicating whether this is a single use only token.
    /// </summary>
    public bool SingleUseOnly { get; private set; }

    /// <summary>
    /// Signals the lock manager that the lock can be released.
    /// </summary>
    public void Release()
    {
      // After a single-use release the callback is cleared, so further calls do nothing instead of
      // throwing "expired".
      if (_releaseWith != null)
      {
        _releaseWith(_key);
      }

      if (SingleUseOnly)
      {
        _releaseWith = null;
        // The key is wiped too, so the token no longer holds the lock id after its one use.
        _key = Guid.Empty;
      }
    }
  }
}
