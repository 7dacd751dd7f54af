namespace Norvatro.Norverex.BilletterieExterne.Models
{
    /// <summary>
    /// Sync cursors the manager reads and writes (GetLastSync / SetLastSync).
    /// </summary>
    public enum SyncType
    {
        Send = 0,
        Receive = 1
    }
}
