namespace Norvatro.Tools.Sepa
{
    /// <summary>
    /// Gives a new document helper for a pain.008 revision.
    /// </summary>
    public static class SepaDocumentFactory
    {
        public static IDocumentHelper GetDocumentHelperForRevision2()
        {
            return new Pain00800102.Helpers.DocumentHelper();
        }

        public static IDocumentHelper GetDocumentHelperForRevision4()
        {
            return new Pain00800104.Helpers.DocumentHelper();
        }
    }
}
