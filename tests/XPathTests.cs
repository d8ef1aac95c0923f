/*
 * Tests for the xPath window, which builds namespace declarations and an XPath for a clicked tree
 * node. ClickNode loads pretty-printed XML into a fresh window and finds a tree node by text
 * prefix. It raises the tree's node mouse click through the protected OnNodeMouseClick, so the
 * window's handler runs as for a real click, and then reads textBox1. The tests check that a
 * prefixed namespace is declared once, that unprefixed names stay plain, and that a default
 * namespace gets a generated two-letter prefix used in the path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace TibcoMessageAdmin.Tests
{
    public class XPathTests
    {
        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, each node before its children, so First finds the
            // earliest match in document order.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(All(node.Nodes)));
        }

        // Opens the xPath window as button3_Click does, clicks the node whose text starts with
        // tag, and returns what the window then shows.
        static string ClickNode(string xml, string tag)
        {
            var form = new xPath();
            form.xml = XDocument.Parse(xml).ToString(SaveOptions.None);
            form.Show();
            var tree = (TreeView)form.Controls.Find("xmlTreeView", true)[0];
            // Reflection is needed because OnNodeMouseClick is protected; calling it raises
            // NodeMouseClick for the given node with the left button and one click.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree,
                new object[] { new TreeNodeMouseClickEventArgs(All(tree.Nodes).First(node => node.Text.StartsWith(tag)), MouseButtons.Left, 1, 0, 0) });
            string shown = form.Controls.Find("textBox1", true)[0].Text;
            form.Close();
            return shown;
        }

        [Fact]
        public void ClickingANodeShowsTheNamespaceDeclarationsAndItsXPath()
        {
            string shown = ClickNode("<ns0:Order xmlns:ns0=\"urn:o\"><ns0:Line sku=\"A1\">2</ns0:Line></ns0:Order>", "<ns0:Line");
            // Exactly one declaration is expected, although both the clicked node and its parent
            // use ns0.
            Assert.Equal(new[] { "declare namespace ns0=\"urn:o\";" }, Regex.Matches(shown, "declare.*;").Cast<Match>().Select(m => m.Value));
            Assert.EndsWith("/ns0:Order/ns0:Line", shown);
        }

        [Fact]
        public void AnUnprefixedTagIsItsPlainNameAndADefaultNamespaceGetsAGeneratedPrefix()
        {
            Assert.EndsWith("/a/b", ClickNode("<a><b>1</b></a>", "<b>"));

            string shown = ClickNode("<Order xmlns=\"urn:o\"><Line>2</Line></Order>", "<Order>");
            // Only the prefix's shape, two lowercase letters, is fixed, so the prefix is read from
            // the output and then looked for in the path.
            string prefix = Regex.Match(shown, "declare namespace ([a-z]{2})=\"urn:o\";").Groups[1].Value;
            Assert.NotEqual("", prefix);
            Assert.EndsWith("/" + prefix + ":Order", shown);
        }
    }
}
