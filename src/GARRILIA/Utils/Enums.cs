namespace GARRILIA.Utils
{
    public class Enums
    {
        /// <summary>
        /// Nested type, so callers write Enums.PMLogLevel.
        /// </summary>
        public enum PMLogLevel
        {
            LOW
        }
    }
}
