/*
 * An empty serializable class with only a parameterless constructor.
 */
using System;

namespace Norvatro.Utils
{
    [Serializable]
    public class Test
    {
        public Test()
        {
        }
    }
}
