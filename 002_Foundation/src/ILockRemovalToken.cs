/*
 * Token returned by each Lock method here, carrying Release and SingleUseOnly.
 */
namespace Foundation
{
    public interface ILockRemovalToken
    {
        bool SingleUseOnly
        {
            get;
        }

        void Release();
    }
}
