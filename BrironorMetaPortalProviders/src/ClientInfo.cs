/*
 * Wraps one HTTP request and exposes what the portal needs to know about the client: browser
 * family, version strings, platform and remote address. Browser details come from the request's
 * browser capabilities object, while Platform is found by searching the user-agent server
 * variable. PlatformString joins both sources. Nothing is cached, so each property reads the
 * stored request again.
 */
using System;
using System.Web;

namespace Brironor.MetaPortal.Providers
{
    public class ClientInfo
    {
        HttpRequest _request;
        /// <summary>
        /// Every property dereferences the stored request, so it must be non-null before any of
        /// them is read.
        /// </summary>
        public ClientInfo(HttpRequest request)
        {
            _request = request;
        }

        private HttpBrowserCapabilities ClientCapabilites
        {
            get
            {
                return _request.Browser;
            }
        }

        public BrowserType ClientBrowser
        {
            get
            {
                // The string switch is case-sensitive, so "Firefox" and "Mozilla" both map to
                // FIREFOX, while "firefox" or a null name falls to OTHER.
                switch (ClientCapabilites.Browser)
                {
                    case ("IE"):
                        return BrowserType.IE;
                    case ("Firefox"):
                        return BrowserType.FIREFOX;
                    case ("Mozilla"):
                        return BrowserType.FIREFOX;
                    default:
                        return BrowserType.OTHER;
                }
            }
        }

        public int ClientBrowserMajorVersion
        {
            get
            {
                return ClientCapabilites.MajorVersion;
            }
        }

        public string ClientBrowserVersionString
        {
            get
            {
                return ClientCapabilites.Version;
            }
        }

        public string ClientBrowserString
        {
            get
            {
                return ClientCapabilites.Browser;
            }
        }

        public string PlatformString
        {
            get
            {
                PlatformType platform = Platform;
                
                // For OTHER the enum name carries no information, so the capabilities' own
                // platform text is returned unchanged.
                if (platform == PlatformType.OTHER)
                    return ClientCapabilites.Platform;

                // The enum name is turned into lowercase words, so WINDOWS_CE gives "windows ce"
                // and LINUX gives "linux".
                return platform.ToString().ToLower().Replace("_", " ");
            }
        }

        /// <summary>
        /// Platform is determined by the HTTP_USER_AGENT header
        /// </summary>
        public PlatformType Platform
        {
            get
            {
                // Order matters: "windows ce" must be tested before "windows", or a Windows CE
                // agent would be reported as WINDOWS. A request without a user-agent header is
                // reported as OTHER.
                if ((_request.ServerVariables["HTTP_USER_AGENT"] ?? string.Empty).ToLower().Contains("windows ce"))
                    return PlatformType.WINDOWS_CE;
                else if ((_request.ServerVariables["HTTP_USER_AGENT"] ?? string.Empty).ToLower().Contains("linux"))
                    return PlatformType.LINUX;
                else if ((_request.ServerVariables["HTTP_USER_AGENT"] ?? string.Empty).ToLower().Contains("windows"))
                    return PlatformType.WINDOWS;
                else
                    return PlatformType.OTHER;
            }
        }

        /// <summary>
        /// returns the remote user IP address
        /// </summary>
        public string UserHostAddress
        {
            get
            {
                return _request.UserHostAddress;
            }
        }
    }

}
