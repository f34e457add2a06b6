/*
 * Looks up proxy settings by passing the Internet Settings key path and a value name to iph80d3.a,
 * and lets instances be copied through Clone.
 */
namespace nsoftware.core {

    internal class ProxySettings : System.ICloneable {
        private static string token = "g0iz3d7o2mdefv0e9n9ujklm8cbx486k2c5a9122qrcl5i6n2d";

        public static bool IsProxyEnabled() {
            // Counts as enabled only when the returned text equals "1" exactly; any other value
            // counts as disabled.
            return new iph80d3().a("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", "ProxyEnable").Equals("1");
        }

        public static string GetProxyServer() {
            return new iph80d3().a("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", "ProxyServer");
        }

        public object Clone() {
            return MemberwiseClone();
        }
    }
}
