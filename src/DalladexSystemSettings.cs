/*
 * Starts either the System Settings dialog or, when a command-line switch is given, one licensing
 * action. Main first hooks an assembly-resolve handler so that one client library can be loaded
 * from the executable's own folder. With no arguments it shows the settings tree. With arguments
 * it first tries to open the product's machine-wide registry key for writing, then acts on the
 * first switch. Errors on any switch path set exit code -1 and are shown in a message box.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using DalladexGuiToolkit.Dialogs.SystemSettings;
using Microsoft.Win32;
using Licensing = DalladexGuiToolkit.Dialogs.Licensing;
using DalladexGuiToolkit;
namespace ValtaTix
{
    public class DalladexSystemSettings
    {
        /// <summary>
        /// The runtime calls this when normal binding fails; it returns null for every name except
        /// the one client DLL, so other failures are reported as usual.
        /// </summary>
        public Assembly ValtaTix_AssemblyResolve(Object sender,
            ResolveEventArgs args)
        {
            Assembly MyAssembly = null;
            // Look for this assembly next to the executing assembly
            string szAssemblyName = args.Name.Split(',')[0] + ".dll";
            if(szAssemblyName.Equals("DalladexService_Client.Net.dll"))
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string path = System.IO.Path.GetDirectoryName(executingAssembly.Location);
                string szAssemblyFullPath = Path.Combine(path, szAssemblyName);
                try
                {
                    // A load failure is caught, so the handler returns null instead of throwing
                    // from inside assembly resolution.
                    MyAssembly = Assembly.LoadFrom(szAssemblyFullPath);
                }
                catch
                {
                    string.Format("Unable to load the {0} assembly.", szAssemblyName);
                }
            }
            return MyAssembly;
        }
        /// <summary>
        /// Used only when no arguments are given; any exception from the dialog is shown in a
        /// message box instead of ending the process.
        /// </summary>
        public void Run()
        {
            try
            {
                // Show the main System Settings window
                SystemSettingsTree settings = new SystemSettingsTree();
                settings.ShowDialog();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "System Settings");
            }
        }

        public class CMain
        {
            [STAThread]
            static void Main(string[] args)
            {
                DalladexSystemSettings app = new DalladexSystemSettings();
                // hook up assembly resolve handler
                AppDomain MyCurrentDomain = AppDomain.CurrentDomain;
                // The handler must be attached before the dialogs below touch types from the
                // client DLL.
                MyCurrentDomain.AssemblyResolve += new
                    ResolveEventHandler(app.ValtaTix_AssemblyResolve);

                // Wrapping all dialog in the System Settings exe with try-catch to handle
                // virtual registry redirecting HKEY_LOCAL_MACHINE\Software\Dalladex  registry

                if (args.Length >= 1)
                {
                    // Command line args were passed in
                    try
                    {
                        // If we cannot open a subkey for writing, user is not an admin
                        try
                        {
                            // Open a subKey as read-write underneath HKEY_LOCAL_MACHINE/Software/Dalladex 
                            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(Constants.RegistryFolderNoVer_HKLM, true))
                            {
                            }
                        }
                        catch (Exception)
                        {
                            // Only the wording depends on the switch; every switch, unknown ones
                            // included, goes through this write-access check first.
                            if (args[0] == "/NoLicense")
                            {
                                throw new Exception("You need Administrator permissions to activate the product.");
                            }
                            else
                            {
                                throw new Exception("This option requires Administrator permissions.");
                            }
                        }
                        switch (args[0])
                        {
                            case "/NoLicense":  // Force Install/Change license
                                using (Licensing.NoLicense dlg = new Licensing.NoLicense())
                                {
                                    dlg.ShowDialog();
                                }
                                break;

                            case "/ChangePassword":   // Change password
                                using (Licensing.LogInToGallery dlg = new Licensing.LogInToGallery())
                                {
                                    // Exit code 0 means the dialog closed with OK, and any other
                                    // result gives -1, so a calling script can test the outcome.
                                    Environment.ExitCode = dlg.ShowDialog() == DialogResult.OK ? 0 : -1;
                                }
                                break;

                            case "/InstallLicense":   // Install the license(s) from the specified key. This is what we use for a machine without internet access.
                                bool bResult;
                                // The second argument is the license source; without it, the outer
                                // catch shows the error and sets -1.
                                if (args.Length == 1)
                                {
                                    throw new Exception("/InstallLicense missing 2nd param");
                                }
                                bResult = Licensing.ManageLicenses.DoInstallLicense_Direct(args[1]);
                                Environment.ExitCode = bResult ? 0 : -1;
                                break;

                            // Unknown switches do nothing and leave the exit code unchanged.
                            default:
                                break;
                        }
                    }
                    catch (Exception err)
					{
						// Shared failure path for the registry check, the missing parameter and
						// errors raised by the dialogs.
						Environment.ExitCode = -1;
						MessageBox.Show(err.Message, Constants.Get().LongAppName);
					}
                }
                else
                {
                     app.Run();
                }
            }
        }
    }
}
