/*
 * Lists the states of a storage request, stored as a byte; Pending is zero, so it is the default
 * value.
 */
namespace Torvolia.Quizocalypse.Utility
{
    public enum StorageRequestStatus : byte
    {
        Pending,
        Sucess,
        Faild,
        Required
    }
}
