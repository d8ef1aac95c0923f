/*
 * A form that shows the XML in its xml property as a tree and, when a node is clicked, that node's
 * path. Set xml before the form loads, because Load parses it with XmlDocument.LoadXml, which
 * throws on empty or malformed text. Namespaces found while building the tree are collected in
 * nSpaceList. Prefixes generated for them are random two-letter strings, kept unique within one
 * form by prfx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace TibcoMessageAdmin
{
    public partial class xPath : Form
    {
        /// <summary>
        /// Its keys are every prefix GetNextPrefix has handed out for this form.
        /// </summary>
        System.Collections.Hashtable prfx = new System.Collections.Hashtable();

        /// <summary>
        /// Two random letters from a to z give 676 possible values; _random is static and shared by
        /// all forms.
        /// </summary>
        public static string GetLetter()
        {
            int firstIndex = _random.Next(0, 26); // Zero to 25
            int secondIndex = _random.Next(0, 26); // Zero to 25
            char firstLetter = (char)('a' + firstIndex);
            char secondLetter = (char)('a' + secondIndex);
            return firstLetter.ToString() + secondLetter.ToString();
        }
        private static Random _random = new Random();

        public xPath()
        {
            InitializeComponent();

        }

        private string GetNextPrefix()
        {
            string key = GetLetter();
            // Draws again until the pair has not been handed out by this form.
            while (prfx.ContainsKey(key))
            {
                key = GetLetter();
            }
            prfx.Add(key, key);
            return key;
        }

        private void xPath_Load(object sender, EventArgs e)
        {
            xmlTreeView.Nodes.Clear();
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.LoadXml(_xml);
            TreeNode tNode;
            // Enumerates the document's top-level nodes, such as the declaration, comments and the
            // root element, and each becomes a top-level tree node; namespaces are recorded before
            // recursion, so the root's declarations come first.
            foreach (XmlNode childNode in xmlDoc)
            {
                GetNamespace(childNode);

                tNode = XmlNode2TreeNode(childNode);
                GetAttributes(childNode, tNode);
                tNode.Text = FormatName(childNode);
                xmlTreeView.Nodes.Add(tNode);
            }
            xmlTreeView.ExpandAll();

        }

        public string xml
        {
            get
            {
                return _xml;
            }
            set
            {
                _xml = value;
            }
        }
        private IContainer components = null;

        private string lastPrefix = string.Empty;
        private string _xml = "";
        private bool _cancelled = false;
        private string nameSpaces = "";
        /// <summary>
        /// Filled in document order, and read by GetXmlTag and the click handler.
        /// </summary>
        private List<nSpace> nSpaceList = new List<nSpace>();
        private TreeView xmlTreeView;
        private ContextMenuStrip xPathMenu;
        private TextBox textBox1;
    }
}
