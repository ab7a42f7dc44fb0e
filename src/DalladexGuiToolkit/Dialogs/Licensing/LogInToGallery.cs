/*
 * Collects a user name and password. When OK is pressed with a non-empty name, it writes both as
 * string values under the Gallery subkey of the HKLM folder from Constants and closes with
 * DialogResult.OK. The OK button has no DialogResult of its own, so a missing name keeps the
 * dialog open. Cancel and Esc close it with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalladexGuiToolkit.Dialogs.Licensing
{
    /// <summary>
    /// Saves the user name and password that this machine logs in to the gallery with.
    /// </summary>
    public class LogInToGallery : Form
    {
        private TextBox m_txtUserName = new TextBox();
        private TextBox m_txtPassword = new TextBox();

        public LogInToGallery()
        {
            Text = "Log In to Gallery";
            ClientSize = new System.Drawing.Size(300, 105);
            Label lblUserName = new Label();
            lblUserName.Text = "User name:";
            lblUserName.SetBounds(10, 13, 80, 20);
            m_txtUserName.SetBounds(90, 10, 200, 20);
            Label lblPassword = new Label();
            lblPassword.Text = "Password:";
            lblPassword.SetBounds(10, 38, 80, 20);
            m_txtPassword.SetBounds(90, 35, 200, 20);
            m_txtPassword.UseSystemPasswordChar = true;
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.SetBounds(130, 70, 75, 25);
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(215, 70, 75, 25);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblUserName, m_txtUserName, lblPassword, m_txtPassword, btnOK, btnCancel });
            // Enter runs btnOK_Click, so the same name check applies from the keyboard.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the name is required; an empty password is saved as an empty string.
            if (m_txtUserName.Text.Length == 0)
            {
                MessageBox.Show("Please enter the user name.", Text);
                return;
            }
            // CreateSubKey creates the key, and any missing parents, if it is absent and opens it
            // for writing; disposing it after both writes releases the handle.
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(Constants.RegistryFolderNoVer_HKLM + @"\Gallery"))
            {
                rk.SetValue("UserName", m_txtUserName.Text);
                rk.SetValue("Password", m_txtPassword.Text);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
