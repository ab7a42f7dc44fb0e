using DalladexService_Client;

namespace DalladexGuiToolkit.Dialogs.Licensing
{
    /// <summary>
    /// Installs and changes licences.
    /// </summary>
    public class ManageLicenses
    {
        /// <summary>
        /// Installs the licence(s) from a key without going online.
        /// </summary>
        public static bool DoInstallLicense_Direct(string szKey)
        {
            return LicenseService.InstallLicense(szKey);
        }
    }
}
