/*
 * xUnit tests that drive the settings program's Main and the licensing and settings dialogs,
 * reading and writing real values under HKEY_LOCAL_MACHINE\Software\Dalladex. RunMain calls the
 * non-public static Main through reflection and reports Environment.ExitCode. Dismiss closes forms
 * that appear while an action runs and returns their captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalladexGuiToolkit.Dialogs.Licensing;
using DalladexGuiToolkit.Dialogs.SystemSettings;
using Microsoft.Win32;
using ValtaTix;
using Xunit;

public class DalladexSystemSettingsTests
{
    /// <summary>
    /// The trailing backslash lets subkey names be appended directly.
    /// </summary>
    private const string szKey = @"HKEY_LOCAL_MACHINE\Software\Dalladex\";

    private static int RunMain(params string[] args)
    {
        // Reset first, so a value left by an earlier test can't pass for this run's result.
        Environment.ExitCode = 0;
        typeof(DalladexSystemSettings.CMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        return Environment.ExitCode;
    }

    /// <summary>
    /// Runs the action, closing the forms it opens; returns their captions.
    /// </summary>
    private static List<string> Dismiss(Action act)
    {
        // Forms already open, such as a dialog the test itself showed, are excluded so that only
        // new ones are closed.
        List<Form> listBefore = Application.OpenForms.Cast<Form>().ToList();
        List<string> listCaptions = new List<string>();
        // A Windows Forms timer ticks on the UI thread only while messages are pumped, so it fires
        // while act runs a message loop; its default interval is 100 ms.
        Timer timer = new Timer();
        timer.Tick += new EventHandler(delegate
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Except(listBefore).ToList())
            {
                listCaptions.Add(form.Text);
                form.Close();
            }
        });
        timer.Start();
        act();
        timer.Dispose();
        return listCaptions;
    }

    [Fact]
    public void AssemblyResolve_OnlyServiceClient()
    {
        DalladexSystemSettings app = new DalladexSystemSettings();
        Assert.NotNull(app.ValtaTix_AssemblyResolve(null, new ResolveEventArgs("DalladexService_Client.Net, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")));
        Assert.Null(app.ValtaTix_AssemblyResolve(null, new ResolveEventArgs("Other, Version=1.0.0.0")));
    }

    [Fact]
    public void Main_UnknownSwitch_ExitsZero()
    {
        Assert.Equal(0, RunMain("/Unknown"));
    }

    [Fact]
    public void Main_InstallLicense_RefusedOrMissingKey()
    {
        // LicenseService.InstallLicense returns false for every key, so a given key ends with exit
        // code -1. Without a key, one window with the LongAppName caption opens and is closed,
        // also giving -1.
        Assert.Equal(-1, RunMain("/InstallLicense", "ABCD-1234"));
        int nExit = 0;
        Assert.Equal(new[] { "Dalladex System Settings" }, Dismiss(delegate { nExit = RunMain("/InstallLicense"); }));
        Assert.Equal(-1, nExit);
    }

    [Fact]
    public void NoLicense_EmptyOrRefusedKey_NotOK()
    {
        using (NoLicense dlg = new NoLicense())
        {
            dlg.Show();
            Assert.Single(Dismiss(dlg.AcceptButton.PerformClick));
            dlg.Controls.OfType<TextBox>().Single().Text = "ABCD-1234";
            Assert.Single(Dismiss(dlg.AcceptButton.PerformClick));
        }
    }

    [Fact]
    public void LogInToGallery_NeedsName_SavesBoth()
    {
        using (LogInToGallery dlg = new LogInToGallery())
        {
            dlg.Show();
            // Controls are in the order they were added, so index 0 is the user name box and index
            // 1 the password box.
            TextBox[] atxt = dlg.Controls.OfType<TextBox>().ToArray();
            atxt[1].Text = "pw";
            // With only a password filled in, the name check shows one message and nothing is
            // saved.
            Assert.Single(Dismiss(dlg.AcceptButton.PerformClick));
            atxt[0].Text = "alice";
            dlg.AcceptButton.PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal("alice", Registry.GetValue(szKey + "Gallery", "UserName", null));
            Assert.Equal("pw", Registry.GetValue(szKey + "Gallery", "Password", null));
        }
    }

    [Fact]
    public void SystemSettingsTree_EditsValueData()
    {
        Registry.SetValue(szKey + "test", "Name", "old");
        using (SystemSettingsTree dlg = new SystemSettingsTree())
        {
            dlg.Show();
            TreeView tree = (TreeView)dlg.Controls[0];
            // The test key has no subkeys, so its first child is the Name value node, and that
            // node's first child is the data node.
            TreeNode nodeData = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "test").Nodes[0].Nodes[0];
            Assert.Equal("old", nodeData.Text);
            nodeData.BeginEdit();
            tree.Controls.OfType<TextBox>().Single().Text = "new";
            // EndEdit(false) commits the edit, which runs AfterLabelEdit and writes the new text
            // to the registry.
            nodeData.EndEdit(false);
            Assert.Equal("new", Registry.GetValue(szKey + "test", "Name", null));
        }
    }
}
