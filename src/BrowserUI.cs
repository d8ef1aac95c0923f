/*
 * Browses text messages on a TIBCO EMS queue in a Windows Forms window and lets the user save,
 * edit, reload or resend one. The user types server, queue, user and password, or picks a stored
 * queue that fills those fields in. Listing reads the queue through a browser, so messages stay on
 * it, while purging consumes every message it receives. The selected body is shown either as XML
 * in the browser control or as raw text in the rich text box, which sit on top of each other.
 * Save, edit, send and xPath check which of the two is visible to decide what content to use. The
 * XML document field is shared by selection, file loading, editing and sending.
 */
using System.Xml;
using System.Xml.Xsl;
using TIBCO.EMS;
using XmlRender;

namespace TibcoMessageAdmin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.IO;
    using System.Windows.Forms;

    public class BrowserUI : Form
    {
        Label label1;
        TextBox txtServer;
        Label label2;
        Label label3;
        TextBox txtUser;
        Label label4;
        TextBox txtPwd;
        Button cmdShow;
        ListBox listBox1;
        /// <summary>
        /// The XML browser and the rich text box occupy nearly the same rectangle, and their
        /// Visible flags are toggled as a pair to show one view at a time.
        /// </summary>
        XmlRender.XmlBrowser xmlBrowser1;
        RichTextBox richTextBox1;
        Button cmdSave;
        SaveFileDialog saveFileDialog1;
        Button cmdEdit;
        Button cmdReplace;
        Button cmdSend;
        Button button1;
        Button button2;
        OpenFileDialog openFileDialog1;
        public TextBox txtQueue;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Panel panel1;
        private Button button3;
        private Label lblStoredQueues;
        private ComboBox cboStoredQueues;

        private IContainer components = null;

        /// <summary>
        /// The XML of the message or file currently displayed; it is swapped for a new document
        /// only after that document parses, and is read by send, edit and xPath.
        /// </summary>
        XmlDocument _xd = new XmlDocument();

        System.Collections.Hashtable ht = new System.Collections.Hashtable();
        /// <summary>
        /// Filled by Util.LoadQueues on form load; stored-queue selection looks entries up here by
        /// ID to copy their connection fields.
        /// </summary>
        List<Queue> queueList = new List<Queue>();
        /// <summary>
        /// ID of the last message selected in the list, passed to the resend form so it knows which
        /// message the content came from.
        /// </summary>
        string _messageID = "";

        public BrowserUI()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtServer = new TextBox();
            this.label2 = new Label();
            this.txtQueue = new TextBox();
            this.label3 = new Label();
            this.txtUser = new TextBox();
            this.label4 = new Label();
            this.txtPwd = new TextBox();
            this.cmdShow = new Button();
            this.listBox1 = new ListBox();
            this.xmlBrowser1 = new XmlRender.XmlBrowser();
            this.richTextBox1 = new RichTextBox();
            this.cmdSave = new Button();
            this.saveFileDialog1 = new SaveFileDialog();
            this.cmdEdit = new Button();
            this.cmdReplace = new Button();
            this.cmdSend = new Button();
            this.button1 = new Button();
            this.button2 = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.panel1 = new Panel();
            this.button3 = new Button();
            this.lblStoredQueues = new Label();
            this.cboStoredQueues = new ComboBox();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(467, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new Point(524, 12);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(270, 20);
            this.txtServer.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(468, 46);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Queue:";
            // 
            // txtQueue
            // 
            this.txtQueue.AcceptsReturn = true;
            this.txtQueue.AcceptsTab = true;
            this.txtQueue.AllowDrop = true;
            this.txtQueue.BorderStyle = BorderStyle.FixedSingle;
            this.txtQueue.HideSelection = false;
            this.txtQueue.Location = new Point(524, 42);
            this.txtQueue.Name = "txtQueue";
            this.txtQueue.Size = new Size(267, 20);
            this.txtQueue.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(821, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(32, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "User:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new Point(859, 12);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(168, 20);
            this.txtUser.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(797, 46);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Password:";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new Point(859, 42);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new Size(168, 20);
            this.txtPwd.TabIndex = 7;
            // 
            // cmdShow
            // 
            this.cmdShow.Location = new Point(800, 83);
            this.cmdShow.Name = "cmdShow";
            this.cmdShow.Size = new Size(104, 30);
            this.cmdShow.TabIndex = 8;
            this.cmdShow.Text = "List Messages";
            this.cmdShow.UseVisualStyleBackColor = true;
            this.cmdShow.Click += new EventHandler(this.cmdShow_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new Point(25, 130);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(1001, 134);
            this.listBox1.TabIndex = 9;
            this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // xmlBrowser1
            // 
            this.xmlBrowser1.Location = new Point(26, 289);
            this.xmlBrowser1.MinimumSize = new Size(20, 20);
            this.xmlBrowser1.Name = "xmlBrowser1";
            this.xmlBrowser1.Size = new Size(1001, 434);
            this.xmlBrowser1.TabIndex = 11;
            this.xmlBrowser1.XmlDocument = null;
            this.xmlBrowser1.XmlDocumentTransformType = default(XmlRender.XmlBrowser.XslTransformType);
            this.xmlBrowser1.XmlText = "";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Location = new Point(25, 289);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(1001, 433);
            this.richTextBox1.TabIndex = 12;
            this.richTextBox1.Text = "";
            this.richTextBox1.KeyDown += new KeyEventHandler(this.richTextBox1_KeyDown);
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new Point(0, 13);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new Size(119, 32);
            this.cmdSave.TabIndex = 13;
            this.cmdSave.Text = "Save Message As";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.MouseLeave += new EventHandler(this.cmdSave_MouseLeave);
            this.cmdSave.MouseMove += new MouseEventHandler(this.cmdSave_MouseMove);
            this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
            // 
            // cmdEdit
            // 
            this.cmdEdit.Location = new Point(119, 13);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Size = new Size(119, 32);
            this.cmdEdit.TabIndex = 14;
            this.cmdEdit.Text = "Edit Message";
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.MouseLeave += new EventHandler(this.cmdEdit_MouseLeave);
            this.cmdEdit.MouseMove += new MouseEventHandler(this.cmdEdit_MouseMove);
            this.cmdEdit.Click += new EventHandler(this.cmdEdit_Click);
            // 
            // cmdReplace
            // 
            this.cmdReplace.Location = new Point(870, 731);
            this.cmdReplace.Name = "cmdReplace";
            this.cmdReplace.Size = new Size(157, 32);
            this.cmdReplace.TabIndex = 15;
            this.cmdReplace.Text = "Replace Message in Queue";
            this.cmdReplace.UseVisualStyleBackColor = true;
            this.cmdReplace.Visible = false;
            // 
            // cmdSend
            // 
            this.cmdSend.Location = new Point(363, 13);
            this.cmdSend.Name = "cmdSend";
            this.cmdSend.Size = new Size(174, 32);
            this.cmdSend.TabIndex = 16;
            this.cmdSend.Text = "Send the Message to a Queue";
            this.cmdSend.UseVisualStyleBackColor = true;
            this.cmdSend.MouseLeave += new EventHandler(this.cmdSend_MouseLeave);
            this.cmdSend.MouseMove += new MouseEventHandler(this.cmdSend_MouseMove);
            this.cmdSend.Click += new EventHandler(this.cmdSend_Click);
            // 
            // button1
            // 
            this.button1.Location = new Point(920, 83);
            this.button1.Name = "button1";
            this.button1.Size = new Size(107, 30);
            this.button1.TabIndex = 17;
            this.button1.Text = "Purge Queue";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(238, 13);
            this.button2.Name = "button2";
            this.button2.Size = new Size(119, 32);
            this.button2.TabIndex = 18;
            this.button2.Text = "Load From File";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.MouseLeave += new EventHandler(this.button2_MouseLeave);
            this.button2.MouseMove += new MouseEventHandler(this.button2_MouseMove);
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1 });
            this.statusStrip1.Location = new Point(0, 803);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(1082, 22);
            this.statusStrip1.TabIndex = 19;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(0, 17);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.cmdSend);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.cmdEdit);
            this.panel1.Controls.Add(this.cmdSave);
            this.panel1.Location = new Point(25, 728);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(677, 55);
            this.panel1.TabIndex = 20;
            // 
            // button3
            // 
            this.button3.Location = new Point(543, 13);
            this.button3.Name = "button3";
            this.button3.Size = new Size(119, 32);
            this.button3.TabIndex = 19;
            this.button3.Text = "xPath (Experimental)";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // lblStoredQueues
            // 
            this.lblStoredQueues.AutoSize = true;
            this.lblStoredQueues.Location = new Point(22, 19);
            this.lblStoredQueues.Name = "lblStoredQueues";
            this.lblStoredQueues.Size = new Size(78, 13);
            this.lblStoredQueues.TabIndex = 21;
            this.lblStoredQueues.Text = "Stored Queues";
            // 
            // cboStoredQueues
            // 
            this.cboStoredQueues.FormattingEnabled = true;
            this.cboStoredQueues.Location = new Point(107, 19);
            this.cboStoredQueues.Name = "cboStoredQueues";
            this.cboStoredQueues.Size = new Size(293, 21);
            this.cboStoredQueues.TabIndex = 22;
            this.cboStoredQueues.SelectedIndexChanged += new EventHandler(this.cboStoredQueues_SelectedIndexChanged);
            // 
            // BrowserUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1082, 825);
            this.Controls.Add(this.cboStoredQueues);
            this.Controls.Add(this.lblStoredQueues);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmdReplace);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.xmlBrowser1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.cmdShow);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtQueue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.label1);
            this.Name = "BrowserUI";
            this.StartPosition = FormStartPosition.WindowsDefaultBounds;
            this.Text = "Tibco Message viewer";
            this.Load += new EventHandler(this.BrowserUI_Load);
            this.Resize += new EventHandler(this.BrowserUI_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void BrowserUI_Load(object sender, EventArgs e)
        {
            // The list is passed by ref so the loader can fill or replace it together with the
            // combo box.
            Util.LoadQueues(cboStoredQueues,ref queueList);
        }

        private void cmdShow_Click(object sender, EventArgs e)
        {

            ConnectionFactory factory = null;
            TIBCO.EMS.Connection connection = null;
            TIBCO.EMS.Session session = null;
            TIBCO.EMS.Queue destination = null;
            try
            {

                // The title shows the queue name before connecting, so it reflects the attempt
                // even if the connection then fails.
                this.Text=String.Format("EMS Brower [Queue: {0}]", txtQueue.Text);
                listBox1.Items.Clear();
                factory = new ConnectionFactory(txtServer.Text);

                connection = factory.CreateConnection(txtUser.Text, txtPwd.Text);
                session = connection.CreateSession(false, Session.AUTO_ACKNOWLEDGE);
                destination = session.CreateQueue(txtQueue.Text);

                connection.Start();
                // A QueueBrowser enumerates pending messages without removing them, unlike the
                // consumer used by purge.
                QueueBrowser msgs = session.CreateBrowser(destination);
                System.Collections.IEnumerator ae = msgs.GetEnumerator();
                while (ae.MoveNext())
                {
                    // Every message is cast to TextMessage, so a non-text message throws an
                    // InvalidCastException, which the general catch reports; items added before it
                    // stay in the list.
                    TextMessage msg = (TextMessage)ae.Current;

                    CustMsg _custMsg = new CustMsg(msg);

                    listBox1.Items.Add(_custMsg);
                }



            }
            catch (EMSException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                // Only objects that were actually created get closed, because any of the calls
                // above can throw and leave later variables null.
                if (connection != null)
                {
                    connection.Close();
                }
                factory = null;
                if (session != null)
                {
                    session.Close();
                }
                destination = null;


            }


        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {


            try
            {
                


                    richTextBox1.Visible = false;
                    xmlBrowser1.Visible = true;
                // If nothing is selected, the cast yields null, and reading MessageID throws; the
                // catch then shows the text view but skips filling it.
                CustMsg _msg = (CustMsg) listBox1.SelectedItem;
                _messageID = _msg.MessageID;

                    // A body that is not well-formed XML makes LoadXml throw, and the catch falls
                    // back to showing the body as plain text in the rich text box.
                    _xd.LoadXml(_msg._txtMessage.Text);
                    xmlBrowser1.XmlDocument = _xd;

                

            }
            catch (Exception ex)
            {
                

                richTextBox1.Visible = true;
                xmlBrowser1.Visible = false;
                if (listBox1.SelectedItem!=null)
                {
                    
                
                CustMsg _msg = (CustMsg)listBox1.SelectedItem;
                richTextBox1.Text = _msg._txtMessage.Text;
                }
            }

        }


        private void cmdSave_Click(object sender, EventArgs e)
        {

            var noXmlToSave = false;
            var noTxtToSave = false;
            // Both checks must come out empty to refuse; for example, an XML document set earlier
            // still allows saving even if the text view is blank.
            noXmlToSave = xmlBrowser1.XmlDocument == null ? true : false;
            noTxtToSave = richTextBox1.Text.Trim().Length == 0 ? true : false;
            if (noXmlToSave && noTxtToSave)
            {
                MessageBox.Show("Nothing to Save", "Info", MessageBoxButtons.OK);
                return;
            }


            saveFileDialog1.Filter = "XML File(*.xml)|*.xml|Text File(*.txt)|*.txt";
            // Clearing the name first means a cancelled dialog leaves it empty, so the check below
            // skips writing instead of reusing the last path.
            saveFileDialog1.FileName = "";
            saveFileDialog1.ShowDialog();
            try
            {
                if (!string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    // The visible view decides the format: the XmlDocument is saved as XML,
                    // otherwise the raw text is written as it stands.
                    if (xmlBrowser1.Visible)
                    {
                        xmlBrowser1.XmlDocument.Save(saveFileDialog1.FileName);
                    }
                    else
                    {
                        System.IO.File.WriteAllText(saveFileDialog1.FileName, richTextBox1.Text);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);

            }


        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            var noXmlToSave = false;
            var noTxtToSave = false;
            noXmlToSave = xmlBrowser1.XmlDocument == null ? true : false;
            noTxtToSave = richTextBox1.Text.Trim().Length == 0 ? true : false;
            if (noXmlToSave && noTxtToSave)
            {
                MessageBox.Show("Nothing to Edit", "Info", MessageBoxButtons.OK);
                return;
            }
            try
            {
                frmEdit _frmEdit = new frmEdit();
                _frmEdit.MdiParent = this.ParentForm;
                if (xmlBrowser1.Visible && !string.IsNullOrEmpty(_xd.OuterXml))
                {

                   
                    // The document is round-tripped through XDocument so that ToString with
                    // SaveOptions.None gives indented text for editing.
                    var x = System.Xml.Linq.XDocument.Parse(_xd.OuterXml);
                    _frmEdit.xml = x.ToString(System.Xml.Linq.SaveOptions.None);
                    x = null;
                }
                else
                {
                    _frmEdit.xml = richTextBox1.Text;
                }
                // Edits come back only through this handler when the edit window closes; the
                // window is shown modeless, so this method returns at once.
                _frmEdit.FormClosed += new FormClosedEventHandler(edit_FormClosed);
                _frmEdit.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void edit_FormClosed(object sender, FormClosedEventArgs e)
        {
            frmEdit objFrmEdit = (frmEdit)sender;

            try
            {

                // The edited text is parsed into a fresh document and only then assigned to the
                // field, so a parse error keeps the previous document and is reported by the
                // catch.
                if (xmlBrowser1.Visible && !string.IsNullOrEmpty(objFrmEdit.xml))
                {
                    var xd = new XmlDocument();
                    xd.LoadXml(objFrmEdit.xml);
                    _xd = xd;
                    xmlBrowser1.XmlDocument = _xd;
                    xmlBrowser1.BringToFront();
                    xmlBrowser1.XmlText = objFrmEdit.xml;
                }
                else
                {
                    // When the text view is active, or the edit window returned empty text, the
                    // returned text goes into the rich text box unparsed.
                    richTextBox1.Text = objFrmEdit.xml;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {
            TIBCO.EMS.Message msg = null;

            ConnectionFactory factory = null;
            TIBCO.EMS.Connection connection = null;
            TIBCO.EMS.Session session = null;
            TIBCO.EMS.Queue destination = null;
            MessageConsumer consumer = null;
            try
            {


                factory = new ConnectionFactory(txtServer.Text);

                connection = factory.CreateConnection(txtUser.Text, txtPwd.Text);
                session = connection.CreateSession(false, Session.AUTO_ACKNOWLEDGE);
                destination = session.CreateQueue(txtQueue.Text);

                // Create consumer.
                consumer = session.CreateConsumer(destination);

                // Start the connection

                connection.Start();
                // Receive waits up to 50 ms for a message; with AUTO_ACKNOWLEDGE each received
                // message is acknowledged and discarded by the empty body. The loop stops at the
                // first 50 ms wait that returns nothing.
                while ((msg = consumer.Receive(50)) != null)
                {


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);

            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
                destination = null;
                factory = null;
                if (consumer != null)
                {
                    consumer.Close();
                }

            }


        }





        private void cmdSend_Click(object sender, EventArgs e)
        {
            var noXmlToSend = false;
            var noTxtToSend = false;
            // InnerXml is empty on an empty document, so there is nothing to send when the text
            // view is empty too.
            noXmlToSend = string.IsNullOrEmpty(_xd.InnerXml) ? true : false;
            noTxtToSend = richTextBox1.Text.Trim().Length == 0 ? true : false;
            if (noXmlToSend && noTxtToSend)
            {
                MessageBox.Show("Nothing to send", "Info", MessageBoxButtons.OK);
                return;
            }
            frmResend _frmResend = new frmResend();
            // The resend form starts with the same server, queue and credentials, which the user
            // can change there before sending.
            _frmResend.txtPwd.Text = this.txtPwd.Text;
            _frmResend.txtQueue.Text = this.txtQueue.Text;
            _frmResend.txtServer.Text = this.txtServer.Text;
            _frmResend.txtUser.Text = this.txtUser.Text;

            try
            {
                // The XML document is sent only while the XML view is showing and holds content;
                // otherwise the rich text body is sent as typed.
                if (xmlBrowser1.Visible && !string.IsNullOrEmpty(_xd.OuterXml))
                {



                    _frmResend.XmlMessage = _xd.OuterXml;
                }
                else
                {
                    _frmResend.XmlMessage = richTextBox1.Text;
                }
                _frmResend.MessageID = _messageID;
                // Shown modally, so this handler waits until the resend form closes.
                _frmResend.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);


            }

        }

        private void button2_Click(object sender, EventArgs e)
        {
            openFileDialog1.DefaultExt = "*.*";
            // Cleared so that a cancelled dialog is detected below as an empty file name.
            openFileDialog1.FileName = "";
            openFileDialog1.ShowDialog();
            string file = "";
            try
            {
                if (!string.IsNullOrEmpty(openFileDialog1.FileName))
                {
                    file = openFileDialog1.FileName;
                    xmlBrowser1.Visible = true;
                    richTextBox1.Visible = false;
                    var xd = new XmlDocument();
                    try
                    {
                        // Parsing into a local document keeps the field unchanged if the file is
                        // not valid XML; in that case the inner catch shows the file's raw text
                        // instead.
                        xd.Load(file);
                        this._xd = xd;
                        xmlBrowser1.XmlDocument = _xd;
                        xmlBrowser1.BringToFront();
                        // Besides taking the parsed document, the browser control is also
                        // navigated to the file path itself.
                        xmlBrowser1.Navigate(file);
                    }
                    catch (Exception ex)
                    {
                        xmlBrowser1.Visible = false;
                        richTextBox1.Visible = true;
                        richTextBox1.Text = GetFileContent(file);

                    }

                }
                else
                {
                    MessageBox.Show("No file selected to load", "Error", MessageBoxButtons.OK);

                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);


            }

        }
        /// <summary>
        /// Reads a whole file as text, returning an empty string after showing the error if the
        /// file cannot be opened or read.
        /// </summary>
        private string GetFileContent(string fileName)
        {
            var fileContent = "";
            StreamReader sr = null;
            try
            {
                sr = System.IO.File.OpenText(fileName);
                fileContent = sr.ReadToEnd();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);

            }
            finally
            {
                if (sr != null)
                {
                    // Closed in finally so the file handle is released even when ReadToEnd throws.
                    sr.Close();
                }
            }
            return fileContent;
        }

        private void BrowserUI_Resize(object sender, EventArgs e)
        {
            // Sizes follow the form with fixed margins: at a width of 1200 the list and both
            // viewers become 1060 wide.
            richTextBox1.Width =this.Width-140;
            xmlBrowser1.Width =this.Width-140;
            listBox1.Width =this.Width-140;

            // At a form height of 900 both viewers become 485 high and the button panel moves to a
            // top of 780, keeping it below them.
            richTextBox1.Height = this.Height-415;
            xmlBrowser1.Height =this.Height-415;
            panel1.Top=this.Height-120;



        }

        private void cmdSave_MouseMove(object sender, MouseEventArgs e)
        {
            // Each of the save, edit, load and send buttons sets this status text on mouse move
            // and clears it on mouse leave.
            statusStrip1.Items[0].Text = "Please click to save the above displayed message to a file locally";
        }
        private void cmdSave_MouseLeave(object sender, EventArgs e)
        {
            statusStrip1.Items[0].Text = "";
        }
        private void cmdEdit_MouseMove(object sender, MouseEventArgs e)
        {
            statusStrip1.Items[0].Text = "Please click to edit the above displayed message. You can save it or send it to queue after editing ";
        }
        private void cmdEdit_MouseLeave(object sender, EventArgs e)
        {
            statusStrip1.Items[0].Text = "";
        }
        private void button2_MouseMove(object sender, MouseEventArgs e)
        {
            statusStrip1.Items[0].Text = "Please click to load a message from a file. You can save it or send it to queue after loading ";
        }
        private void button2_MouseLeave(object sender, EventArgs e)
        {
            statusStrip1.Items[0].Text = "";
        }
        private void cmdSend_MouseMove(object sender, MouseEventArgs e)
        {
            statusStrip1.Items[0].Text = "Send the currently displayed message to a queue";
        }
        private void cmdSend_MouseLeave(object sender, EventArgs e)
        {
            statusStrip1.Items[0].Text = "";
        }

        private void richTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is suppressed, so the user cannot type into the text view; its
            // content changes only through code such as loading, selection or editing.
            e.SuppressKeyPress = true;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // xPath works only on the XML view, and the document is re-indented the same way as
            // for editing before it is handed over.
            if (xmlBrowser1.Visible && !string.IsNullOrEmpty(_xd.OuterXml))
            {
                xPath _frmxPath = new xPath();
                _frmxPath.MdiParent = this.ParentForm;

                var x = System.Xml.Linq.XDocument.Parse(_xd.OuterXml);
                _frmxPath.xml = x.ToString(System.Xml.Linq.SaveOptions.None);
                x = null;
                _frmxPath.Show();
            }
            else
            {
                MessageBox.Show("No xml is loaded to show xpath", "Error", MessageBoxButtons.OK);
            }
        }

        private void cboStoredQueues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo items are QueueDetail objects, and their ID is matched against the Queue
            // entries held in the loaded list.
            string currentID = ((QueueDetail)cboStoredQueues.SelectedItem).ID;
            var result = queueList.Find(queue => queue.ID == currentID);
            // Find returns null when no entry has that ID, in which case the connection fields
            // keep their current values.
            if (result!=null)
            {
                this.txtServer.Text = result.Server;
                this.txtQueue.Text = result.QueueName;
                this.txtUser.Text = result.User;
                this.txtPwd.Text = result.Password;
            }
        }
    }
}
