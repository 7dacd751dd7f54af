using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// Mono's runtime can crash when test classes load types on several threads at once: one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Norvatro.Tests.CollectionsByName", "Norvatro.Tests")]

namespace Norvatro.Tests
{
    /// <summary>
    /// Under Mono the first SOAP proxy call puts System.Web's configuration in place, after which
    /// appSettings read empty: 001's tests (Core), which read appSettings, run first, then the other collections by name.
    /// </summary>
    public class CollectionsByName : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("Norvatro.Tests.Core.") ? 0 : 1)
                .ThenBy(c => c.DisplayName, StringComparer.Ordinal);
        }
    }
}
