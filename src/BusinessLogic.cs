/*
 * Pairs an interface with one implementing class for each business-logic area: groups, tasks,
 * devices, policies, authentication, users, discovery, system settings, credentials, certificates
 * and reports. Apart from BussinessLogicInstanceCreator, no type here declares members, so none
 * holds state or needs its calls made in a set order. BussinessLogicInstanceCreator is a static
 * holder whose Instance stays null until CreateSingletonInstance runs.
 */
namespace LocksmithBusinessLogic.GroupMgmt
{
    public interface IGroupManager { }
    public class GroupManager : IGroupManager { }
}

namespace LocksmithBusinessLogic.TaskMgmt
{
    public interface ITaskManager { }
    public class TaskManager : ITaskManager { }
}

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public interface IDeviceManager { }
    public class DeviceManager : IDeviceManager { }
    public interface IResolveAddress { }
    public class ResolveAddressManager : IResolveAddress { }
}

namespace LocksmithBusinessLogic.PolicyMgmt
{
    public interface IPolicyManager { }
    public class PolicyManager : IPolicyManager { }
    public interface ITemplateManager { }
    public class TemplateManager : ITemplateManager { }
}

namespace LocksmithBusinessLogic.Authentication
{
    /// <summary>
    /// The refresh and access token providers and the bearer filter take this interface in their
    /// constructors, and TokenManager is its one implementer here.
    /// </summary>
    public interface ITokenManager { }
    public class TokenManager : ITokenManager { }
    /// <summary>
    /// SimpleAuthorizationServerProvider takes this interface in its constructor.
    /// </summary>
    public interface IAuthentication { }
    public class DefaultAuthentication : IAuthentication { }
    public interface IAuthenticationSettings { }
    public class AuthenticationSettings : IAuthenticationSettings { }
}

namespace LocksmithBusinessLogic.UserMgmt
{
    public interface IUserMgmt { }
    public class WindowsUserMgmt : IUserMgmt { }
    public interface IUserRoleManager { }
    public class UserRoleManager : IUserRoleManager { }
    public interface IUser { }
    public class User : IUser { }
}

namespace LocksmithBusinessLogic.DiscoveryMgmt
{
    public interface IDiscoveryManager { }
    public class DiscoveryManager : IDiscoveryManager { }
}

namespace LocksmithBusinessLogic.SystemMgmt
{
    public interface ISmtpSettingsManager { }
    public class SmtpSettingsManager : ISmtpSettingsManager { }
    public interface IAppSettingsManager { }
    public class AppSettingsManager : IAppSettingsManager { }
    public interface IInstantOnSettings { }
    public class InstantOnSettingsManager : IInstantOnSettings { }
    public interface IProductInfo { }
    public class ProductInfoManager : IProductInfo { }

    /// <summary>
    /// Keeps the one business logic instance that the application creates at start.
    /// </summary>
    public class BussinessLogicInstanceCreator
    {
        /// <summary>
        /// The private setter leaves CreateSingletonInstance as the only way to set this, and it
        /// reads null until that method is first called.
        /// </summary>
        public static BussinessLogicInstanceCreator Instance { get; private set; }

        public static void CreateSingletonInstance()
        {
            // Only the first call creates an object; calling twice leaves Instance as the object
            // from the first call.
            if (Instance == null)
            {
                Instance = new BussinessLogicInstanceCreator();
            }
        }
    }
}

namespace LocksmithBusinessLogic.CredentialMgmt
{
    public interface ICredentialManager { }
    public class CredentialManager : ICredentialManager { }
}

namespace LocksmithBusinessLogic.CertificateMgmt
{
    public interface ICertificateManager { }
    public class CertificateManager : ICertificateManager { }
}

namespace LocksmithBusinessLogic.ReportMgmt
{
    public interface IDeviceReportManager { }
    public class DeviceReportManager : IDeviceReportManager { }
    public interface IRecommendationsScore { }
    public class RecommendationsScoreManager : IRecommendationsScore { }
    public interface IScheduledReportsManager { }
    public class ScheduledReportsManager : IScheduledReportsManager { }
}
