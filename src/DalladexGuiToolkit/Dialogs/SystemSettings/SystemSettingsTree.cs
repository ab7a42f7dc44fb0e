/*
 * Mirrors the HKLM folder from Constants as a tree of key, value and data nodes, and writes an
 * edited data node's text back to the registry. AddKey builds the nodes recursively and tags each
 * data node with its key path and value name. BeforeLabelEdit allows edits only on tagged nodes,
 * and AfterLabelEdit uses that tag to write the new text.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalladexGuiToolkit.Dialogs.SystemSettings
{
    /// <summary>
    /// The system settings as a tree; a value's data can be edited.
    /// </summary>
    public class SystemSettingsTree : Form
    {
        private TreeView m_Tree = new TreeView();

        public SystemSettingsTree()
        {
            Text = "System Settings";
            m_Tree.Dock = DockStyle.Fill;
            m_Tree.LabelEdit = true;
            m_Tree.BeforeLabelEdit += new NodeLabelEditEventHandler(Tree_BeforeLabelEdit);
            m_Tree.AfterLabelEdit += new NodeLabelEditEventHandler(Tree_AfterLabelEdit);
            Controls.Add(m_Tree);
            // Opened read-only; if the folder is absent the tree stays empty.
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(Constants.RegistryFolderNoVer_HKLM))
            {
                if (rk != null)
                {
                    AddKey(rk, m_Tree.Nodes);
                }
            }
            m_Tree.ExpandAll();
        }

        /// <summary>
        /// Adds a key's subkeys and values; a data node's Tag names its value.
        /// </summary>
        private void AddKey(RegistryKey rk, TreeNodeCollection nodes)
        {
            foreach (string szSubKey in rk.GetSubKeyNames())
            {
                // Each subkey is closed once its branch is built; the tag keeps only names, so no
                // key has to stay open for later edits.
                using (RegistryKey rkSub = rk.OpenSubKey(szSubKey))
                {
                    AddKey(rkSub, nodes.Add(szSubKey).Nodes);
                }
            }
            foreach (string szValue in rk.GetValueNames())
            {
                // A value gets two levels: a node named after it and, under that, one node holding
                // its data as text, e.g. value Name with data old gives Name > old.
                TreeNode nodeData = nodes.Add(szValue).Nodes.Add(Convert.ToString(rk.GetValue(szValue)));
                nodeData.Tag = new string[] { rk.Name, szValue };
            }
        }

        /// <summary>
        /// Key and value nodes have no tag, and cancelling their edits also keeps AfterLabelEdit
        /// from casting a null tag.
        /// </summary>
        private void Tree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only data nodes can be edited
            e.CancelEdit = e.Node.Tag == null;
        }

        private void Tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label is null when the edit was cancelled, so nothing is written.
            if (e.Label != null)
            {
                string[] aszValue = (string[])e.Node.Tag;
                // rk.Name is the full path beginning with HKEY_LOCAL_MACHINE, as Registry.SetValue
                // needs; the text is written as a string value.
                Registry.SetValue(aszValue[0], aszValue[1], e.Label);
            }
        }
    }
}
