namespace Norvatro.Norverex.BilletterieExterne.Models
{
    /// <summary>
    /// Sync cursors the manager reads and writes (GetLastSync / SetLastSync).
    /// </summary>
    public enum SyncType
    {
        Receive = 1
    }
}
