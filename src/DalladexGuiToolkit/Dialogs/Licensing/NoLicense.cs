/*
 * Takes a licence key and passes it to ManageLicenses.DoInstallLicense_Direct, and the dialog
 * closes with DialogResult.OK only when that call returns true. An empty or refused key leaves it
 * open with a message, while Cancel or Esc close it with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace DalladexGuiToolkit.Dialogs.Licensing
{
    /// <summary>
    /// Asks for a licence key and installs it.
    /// </summary>
    public class NoLicense : Form
    {
        private TextBox m_txtKey = new TextBox();

        public NoLicense()
        {
            // The caption comes from the shared Constants instance and is reused as the title of
            // both message boxes.
            Text = Constants.Get().LongAppName;
            ClientSize = new System.Drawing.Size(300, 80);
            Label lblKey = new Label();
            lblKey.Text = "License key:";
            lblKey.SetBounds(10, 13, 80, 20);
            m_txtKey.SetBounds(90, 10, 200, 20);
            Button btnInstall = new Button();
            btnInstall.Text = "Install";
            btnInstall.SetBounds(130, 45, 75, 25);
            btnInstall.Click += new EventHandler(btnInstall_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(215, 45, 75, 25);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblKey, m_txtKey, btnInstall, btnCancel });
            AcceptButton = btnInstall;
            CancelButton = btnCancel;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // An empty key is rejected here without calling the licence service.
            if (m_txtKey.Text.Length == 0)
            {
                MessageBox.Show("Please enter the license key.", Text);
            }
            else if (ManageLicenses.DoInstallLicense_Direct(m_txtKey.Text))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("The license key was not accepted.", Text);
            }
        }
    }
}
