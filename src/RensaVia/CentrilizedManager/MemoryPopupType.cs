/*
 * Two popup memory modes: Cached is the default 0 and Disposable is 1.
 */
namespace RensaVia.CentrilizedManager
{
    public enum MemoryPopupType
    {
        Cached,
        Disposable
    }
}
