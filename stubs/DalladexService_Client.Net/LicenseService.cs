// Stand-in for the maker's licence service client, which can't be had here.
// Like a licence server, it refuses every key.
namespace DalladexService_Client
{
    public static class LicenseService
    {
        /// <summary>
        /// Installs the licence(s) of a key; answers whether they were installed.
        /// </summary>
        public static bool InstallLicense(string szKey)
        {
            return false;
        }
    }
}
