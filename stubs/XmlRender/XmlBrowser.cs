// Stand-in for the XmlRender XmlBrowser control, a web-browser view of XML that no registry
// serves. It shows the XML it holds as indented, read-only text in a multiline TextBox.
using System.Windows.Forms;
using System.Xml.Linq;

namespace XmlRender
{
    public class XmlBrowser : TextBox
    {
        public enum XslTransformType { Default }

        private System.Xml.XmlDocument xmlDocument;

        public XmlBrowser()
        {
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
        }

        public System.Xml.XmlDocument XmlDocument
        {
            get { return xmlDocument; }
            set
            {
                xmlDocument = value;
                Text = value == null ? "" : XDocument.Parse(value.OuterXml).ToString();
            }
        }

        public string XmlText { set { Text = value; } }

        public XslTransformType XmlDocumentTransformType { get; set; }

        // Shows the file; the document that this view holds is left as it is.
        public void Navigate(string path)
        {
            Text = XDocument.Load(path).ToString();
        }
    }
}
