namespace AudienceNetwork {
  public class SdkVersion {
    /** Return the build number of the FacebookAudienceNetwork.framework. */
    public static string Build {
      // Literal value, never read from the native SDK at runtime.
      get { return "4.99.3"; }
    }
  }
}
