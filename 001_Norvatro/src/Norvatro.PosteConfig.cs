/*
 * Holds configuration key names; each constant's value equals its own name.
 */
namespace Norvatro
{
    public static class PosteConfigConstantes
    {
        public const string ConfigPosteRetournerMasque = "PosteRetournerMasque";
        public const string ConfigPosteInterdireMultiInstance = "PosteInterdireMultiInstance";
    }
}
