namespace EvnoRa
{
    public class Enums
    {
        /// <summary>
        /// Nested type, so callers write Enums.AdType.
        /// </summary>
        public enum AdType
        {
            Preroll,
            Midroll
        }
    }
}
