/*
 * Turns a parsed XML node into a hierarchy of tree nodes for the form's tree view, and records
 * each namespace declaration it meets in nSpaceList, which the click handler later reads.
 * XmlNode2TreeNode recurses through element children and calls GetNamespace on every child before
 * building it. It uses FormatName for each node's text and GetAttributes for each node's Tag.
 * InitializeComponent lays out the tree view above a multiline text box and wires node clicks and
 * the form's Load event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace TibcoMessageAdmin
{
    partial class xPath
    {
        #region " Methods "



        /// <summary>
        /// Returns a node that holds one child per element child, and the caller sets the returned
        /// node's own Text and Tag. Text, comment and other non-element children are dropped, so an
        /// element whose only child is text comes back with no children.
        /// </summary>
        private TreeNode XmlNode2TreeNode(XmlNode parentNode)
        {
            TreeNode treeNode = new TreeNode();
            TreeNode newTreeNode;
            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                // Runs for every child, so an element's declarations are recorded before its
                // descendants are visited; non-element nodes have no attribute collection and add
                // nothing.
                GetNamespace(childNode);
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    newTreeNode = new TreeNode();
                    if (childNode.ChildNodes.Count > 0)
                        newTreeNode = XmlNode2TreeNode(childNode);
                    newTreeNode.Text = FormatName(childNode);
                    GetAttributes(childNode, newTreeNode);
                    treeNode.Nodes.Add(newTreeNode);
                }
            }
            return treeNode;
        }

        private void GetNamespace(XmlNode childNode)
        {

            if (childNode.Attributes != null)
            {
                foreach (XmlAttribute attr in childNode.Attributes)
                {
                    // Only namespace declarations (xmlns and xmlns:p) are namespaces.
                    if (attr.NamespaceURI != "http://www.w3.org/2000/xmlns/")
                        continue;
                    // The code treats a null NameSpace or Prefix on a lookup result as no match
                    // found.
                    nSpace ns = nSpaceList.FirstOrDefault(x => x.NameSpace == attr.Value);
                    // Acts when a value is not yet recorded, or is recorded under a different
                    // prefix.
                    if ((ns.NameSpace == null && !string.IsNullOrEmpty(attr.Value))
                        || (ns.NameSpace != null && ns.Prefix != attr.LocalName))
                    {
                        // An entry with both this prefix and this URI means the declaration is
                        // already recorded, and nothing is added.
                        nSpace ns2 = nSpaceList.FirstOrDefault(x => x.Prefix == attr.LocalName && attr.Value == x.NameSpace);
                        if (ns2.Prefix == null)
                        {
                            // Same prefix already bound to another URI: for example, if
                            // xmlns:p="urn:a" was recorded as p, then xmlns:p="urn:b" finds p
                            // here, so urn:b is stored under a generated prefix and the two never
                            // share one.
                            nSpace ns3 = nSpaceList.FirstOrDefault(x => x.Prefix == attr.LocalName);
                            if (ns3.Prefix != null)
                            {
                                nSpace newNs = new nSpace();
                                newNs.Prefix = GetNextPrefix();
                                newNs.NameSpace = attr.Value;
                                // NodeName is the declaring element's local name, and GetXmlTag
                                // matches on it to give that element the recorded prefix.
                                newNs.NodeName = attr.OwnerElement.LocalName;
                                nSpaceList.Add(newNs);
                            }
                            else
                            {
                                nSpace newNs = new nSpace();
                                // A default declaration (xmlns) has no prefix, so it gets a
                                // generated one.
                                if (string.IsNullOrEmpty(attr.Prefix))
                                {
                                    newNs.Prefix = GetNextPrefix();
                                }
                                else
                                {
                                    newNs.Prefix = attr.LocalName;
                                }
                                newNs.NameSpace = attr.Value;
                                newNs.NodeName = attr.OwnerElement.LocalName;
                                nSpaceList.Add(newNs);
                            }
                        }
                    }
                }
            }
        }

        private string FormatName(XmlNode node)
        {
            string formatName = "<" + node.Name;

            // InnerText joins the text of all descendants, so a parent's label shows its
            // children's text too; GetXmlTag relies on the first > ending the start tag.
            if (node.InnerText != "")
            {
                formatName += ">" + node.InnerText + "</" + node.Name + ">";
            }
            else
                formatName += ">";
            return formatName;
        }

        /// <summary>
        /// Stores name/value pairs, xmlns declarations included, as a ListViewItem array in the
        /// node's Tag; nodes without an attribute collection keep their Tag unset.
        /// </summary>
        private void GetAttributes(XmlNode node, TreeNode treeNode)
        {
            if (node.Attributes != null)
            {
                ListViewItem[] lvi = new ListViewItem[node.Attributes.Count];
                for (int intX = 0; intX < node.Attributes.Count; intX++)
                {
                    lvi[intX] = new ListViewItem(new string[] { node.Attributes[intX].Name, node.Attributes[intX].Value });
                }

                treeNode.Tag = lvi;
            }
        }
        #endregion




        protected override void Dispose(bool disposing)
        {
            // components is only assigned inside InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Node clicks go to xmlTreeView_NodeMouseClick_1, and Load goes to xPath_Load, which fills
        /// the tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.xmlTreeView = new System.Windows.Forms.TreeView();
            this.xPathMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // xmlTreeView
            // 
            this.xmlTreeView.Location = new System.Drawing.Point(23, 25);
            this.xmlTreeView.Name = "xmlTreeView";
            this.xmlTreeView.Size = new System.Drawing.Size(1136, 353);
            this.xmlTreeView.TabIndex = 0;
            this.xmlTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.xmlTreeView_NodeMouseClick_1);
            // 
            // xPathMenu
            // 
            this.xPathMenu.Name = "xPathMenu";
            this.xPathMenu.Size = new System.Drawing.Size(61, 4);
            this.xPathMenu.Text = "Show Xpath";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(23, 378);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(1136, 271);
            this.textBox1.TabIndex = 2;
            // 
            // xPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1183, 674);
            this.Controls.Add(this.xmlTreeView);
            this.Controls.Add(this.textBox1);
            this.Name = "xPath";
            this.Text = "xPath";
            this.Load += new System.EventHandler(this.xPath_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
