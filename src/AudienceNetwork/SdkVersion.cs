/*
 * Exposes the SDK build version as a fixed string through a static read-only property.
 */
namespace AudienceNetwork
{
	public class SdkVersion
	{
		public static string Build {
			get {
				return "5.0.1";
			}
		}
	}
}
