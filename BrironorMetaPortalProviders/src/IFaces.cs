using System;
using System.Collections.Generic;

namespace Brironor.MetaPortal.Providers
{
  /// <summary>
  /// Operating system of a desktop; UNASSIGNED comes first so it is the default value of the enum.
  /// </summary>
  public enum ResourceType { UNASSIGNED, WINDOWS_XP, WINDOWS_2000, WINDOWS_2003, WINDOWS_2008, WINDOWS_7, RHEL3, RHEL4, RHEL5, LINUX, OTHER };
  public enum ResourceState { ON, POWERING_UP, PAUSED, SUSPENDED, OFF, CONNECTED, DISCONNECTED, NOT_AVAILABLE, POWERING_DOWN};
  public enum ResourceAction { POWER_ON, POWER_OFF };
  public enum PoolState { DESKTOPS_AVAILABLE, DESKTOPS_NOT_AVAILABLE, ALLOCATING_DESKTOP };
  public enum BrowserType { FIREFOX, IE, OTHER };
  public enum PlatformType { WINDOWS, WINDOWS_CE, LINUX, OTHER };

  /// <summary>
  /// Contract for a source of resources; ID identifies the provider and is what
  /// IResource.ProviderID refers to.
  /// </summary>
  public interface IProvider
  {
    string ID { get; }
    string IconPath { get; }

    /// <summary>
    /// Returns a user ID that the other members take as userID; message carries text for the user.
    /// </summary>
    string Login(string userName, string password, string domain, out string message);
    void Logout(string userID);
    /// <summary>
    /// Credentials are passed again so the provider can query its backend for this user's
    /// resources.
    /// </summary>
    List<IResource> GetUserResources(string userID, string userName, string password, string domain);

    /// <summary>
    /// This method determines whether the portal should refresh the resource list
    /// for a given user
    /// </summary>
    /// <param name="userID">User ID of the resources</param>
    /// <param name="userName">user name to access the resource provider, such as VDM</param>
    /// <param name="password">password to access the resource provider, such as VDM</param>
    /// <param name="domain">domain to access the resource provider, such as VDM</param>
    /// <param name="lightRefresh"> will be set a light refresh (that hardly consumes time and does not query the resource providers </param>
    /// <param name="oldResources">list of resources provided with last refresh</param>
    /// <param name="updatedResources">list of new resources (optional, should be set only if the method returns true)</param>
    bool ShouldRefreshResources(string userID, string userName, string password, string domain, bool lightRefresh, List<IResource> oldResources, out List<IResource> updatedResources);

    List<IProtocol> SupportedProtocols { get; }

    /// <summary>
    /// Stores the protocol and options chosen per desktop and user; GetDefaultProtocolAndOptions
    /// reads them back through its out parameters.
    /// </summary>
    void SaveDefaultProtocolAndOptions(IDesktop desktop, string userID, string protocolID, string options);
    void GetDefaultProtocolAndOptions(IDesktop desktop, string userID, out string protocolID, out string options);
  }

  /// <summary>
  /// Anything a user can see in the portal; IComparable lets resource lists be sorted.
  /// </summary>
  public interface IResource : IComparable<IResource>
  {
    string ID { get; }
    string Name { get; }
    string Description { get; }
    string ProviderID { get; }

    void Refresh();
  }
  
  public interface IDesktop : IResource, IComparable<IResource>
  {
    ResourceType Type { get; }
    ResourceState State { get; }
    string LoggedInUPNUser { get; }
    /// <summary>
    /// Returns whether the action ran; message carries the outcome text.
    /// </summary>
    bool RunAction(ResourceAction actionID, ClientInfo clientInfo, out string message);
    bool CanRunAction(ResourceAction actionID, string user, string domain, out string message);
    /// <summary>
    /// Protocols offered depend on the client, so the browser and platform are passed in.
    /// </summary>
    List<string> ProtocolIDs(ClientInfo clientInfo);
    bool IsDefault { get; }
    List<ResourceAction> AllowedActions { get; }
    string DefaultProtocolID(ClientInfo clientInfo);
    bool IsAnotherUserLoggedIn(string currentUser, string currentDomain, out string loggedInUser);

    bool WillDisplayBeOptimal(IProtocol protocol);
  }

  public interface IPool : IResource, IComparable<IResource>
  {
    /// <summary>
    /// Hands a resource from the pool to the user; message carries text for the user.
    /// </summary>
    IResource Allocate(string userID,ClientInfo clientInfo, out string message);
    PoolState State { get; }
  }

  public interface IOptionsDialog
  {
    void SetOptions(string options);
    void Show(IDesktop desktop, string userID, string savedOptions);
    string GetSelectedOptions();
  }

  public interface IProtocol
  {
    string ID { get; }
    string Name { get; }
    string ComponentJSPath { get; }
    string OptionsDialogPath { get;}
    /// <summary>
    /// options is the string produced by the options dialog or DefaultOptions; message carries text
    /// for the user.
    /// </summary>
    string Connect(IDesktop desktop, string user, string password, string domain, string options, ClientInfo clientInfo, out string message);
    void Disconnect(IDesktop desktop);
    string DefaultOptions { get; }
    string DisconnectCodesResourceName { get; }
  }
}
