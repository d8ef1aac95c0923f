/*
 * Answers a click on a tree node by writing every recorded namespace into the text box as a
 * declare namespace line. It then adds an absolute path built by walking from the clicked node up
 * to its top-level node. Each step's name comes from GetXmlTag, which swaps in the prefix recorded
 * for that element in nSpaceList.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace TibcoMessageAdmin
{
    partial class xPath
    {
        private void xmlTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        private void xmlTreeView_NodeMouseClick_1(object sender, TreeNodeMouseClickEventArgs e)
        {
            string xpath = string.Empty;

            TreeNode treeNode = e.Node;

            // The text is rebuilt from empty on every click, so only the latest path shows.
            textBox1.Text = "";
            foreach (nSpace nSp in nSpaceList)
            {
                textBox1.Text += string.Format("declare namespace {0}=\"{1}\"; {2} ", nSp.Prefix, nSp.NameSpace, Environment.NewLine);
            }


            xpath = GetXmlTag(treeNode.Text);
            // Example: clicking <a:Item>5</a:Item> under top-level <a:Root> gives a:Item, the loop
            // is skipped because Root has no parent, and the result is /a:Root/a:Item; a top-level
            // node alone gives /a:Root.
            if (treeNode.Parent != null)
            {
                treeNode = treeNode.Parent;
                while (treeNode.Parent != null)
                {
                    xpath = GetXmlTag(treeNode.Text) + "/" + xpath;
                    treeNode = treeNode.Parent;
                }

                xpath = "/" + GetXmlTag(treeNode.Text) + "/" + xpath;
            }
            else
            {
                xpath = "/" + xpath;
            }


            textBox1.Text += Environment.NewLine;
            textBox1.Text += xpath.Replace(">", "").Replace("<", "");

        }

        /// <summary>
        /// Example: &lt;ns0:Order&gt;12&lt;/ns0:Order&gt; is cut to &lt;ns0:Order&gt;, split at the
        /// colon, and gives Order; if an entry was recorded for an element named Order, its prefix
        /// is used, otherwise ns0:Order is kept. Matching is by local name only, so elements that
        /// declared nothing themselves keep their original prefix or none.
        /// </summary>
        private string GetXmlTag(string nodeText)
        {
            string startTag = nodeText.Substring(0, nodeText.IndexOf(">") + 1);
            string[] nodeArr = startTag.Split(":".ToCharArray());
            string nodeName = "";
            if (nodeArr.Length > 1)
            {
                nodeName = nodeArr[1].Replace(">", "");
            }
            else
            {
                // An unprefixed tag has no colon: its plain name.
                nodeName = nodeArr[0].Replace("<", "").Replace(">", "");
            }
            nSpace ns = nSpaceList.FirstOrDefault(x => x.NodeName == nodeName);
            if (ns.NameSpace != null)
            {
                nodeName = ns.Prefix + ":" + nodeName;
            }
            else if (nodeArr.Length > 1)
            {

                nodeName = nodeArr[0].Replace("<", "") + ":" + nodeName;
            }
            return nodeName;
        }
    }



}
