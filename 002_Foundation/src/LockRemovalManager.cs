using System;

namespace Foundation
{
  /// <summary>
  /// Defines a manager which can coordinate the creation of (single issuance) tokens to release objects locks.
  /// </summary>
  public class LockRemovalManager
  {
    /// <summary>
    /// This runs on each successful unlock, before the lock is cleared.
    /// </summary>
    private Action _callback;
    private Guid? _currentLock;
    private object _syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="LockRemovalManager"/> class.
    /// </summary>
    public LockRemovalManager()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LockRemovalManager"/> class.
    /// </summary>
    public LockRemovalManager(Action callback)
    {
      _callback = callback;
    }

    /// <summary>
    /// Gets a <see cref="System.Boolean"/> value indicating whether this instance is locked.
    /// </summary>
    public bool IsLocked
    {
      // The lock is held from a successful token issue until that token's Unlock succeeds.
      get { return _currentLock != null; }
    }

    /// <summary>
    /// Requests a token without releasing the lock.
    /// </summary>
    /// <param name="throwException">if set to <c>true</c> [throw exception] if the object is locked.</param>
    public ILockRemovalToken IssueToken(bool throwException = true)
    {
      ILockRemovalToken token;
      if (TryIssueToken(out token))
      {
        return token;
      }

      if (throwException)
      {
        throw BuildLockedException();
      }

      return null;
    }

    /// <summary>
    /// Attempts to issue a token, creating the token and returning false if the object is locked.
    /// </summary>
    /// <param name="token">The token.</param>
    public bool TryIssueToken(out ILockRemovalToken token)
    {
      Guid id;
      // The check and the set happen under one lock, so only one caller can obtain a token while
      // the instance is unlocked.
      lock (_syncRoot)
      {
        if (_currentLock == null)
        {
          id = Guid.NewGuid();
          _currentLock = id;
        }
        else
        {
          token = null;
          return false;
        }
      }

      // Create the token
      token = new LockRemovalToken(Unlock, id, true);
      return true;
    }

    /// <summary>
    /// Builds a locked exception for this instance.
    /// </summary>
    public static Exception BuildLockedException()
    {
      return new InvalidOperationException("Operation cannot be performed while the instance is locked.");
    }

    // Unlocks the instacne with a lock identifier
    private void Unlock(Guid id)
    {
      if (_currentLock == null || id != _currentLock.Value)
      {
        throw new InvalidOperationException("Lock token has expired.");
      }

      // If the callback throws, _currentLock is never cleared and the instance stays locked.
      if (_callback != null)
      {
        _callback();
      }

      _currentLock = null;
    }
  }
}
