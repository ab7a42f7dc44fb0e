namespace DalladexGuiToolkit
{
    /// <summary>
    /// Names shared by the toolkit's programs.
    /// </summary>
    public class Constants
    {
        // The key under HKEY_LOCAL_MACHINE, without a version
        public const string RegistryFolderNoVer_HKLM = @"Software\Dalladex";

        private static readonly Constants m_Instance = new Constants();

        public string LongAppName = "Dalladex System Settings";

        /// <summary>
        /// Returns the one shared instance.
        /// </summary>
        public static Constants Get()
        {
            return m_Instance;
        }
    }
}
