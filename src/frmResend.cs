/*
 * Dialog that sends the text held in XmlMessage as a new EMS text message, using the server,
 * queue, user and password typed into its four public text boxes; callers may fill these boxes
 * before showing it. Each Send click opens its own connection, session and producer. It then
 * reports either success or the exception's message in a message box, and closes the connection
 * afterwards, so the dialog can be used again after an error.
 */
using TIBCO.EMS;

namespace TibcoMessageAdmin
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmResend : Form
    {
        Label label1;
        public TextBox txtServer;
        Label label2;
        public TextBox txtQueue;
        Label label3;
        public TextBox txtUser;
        Label label4;
        public TextBox txtPwd;
        Button cmdSend;

        private IContainer components = null;

        private string _XmlMessage;
        private string _MessageID;
        public string XmlMessage { get { return _XmlMessage; } set { _XmlMessage = value; } }
        public string MessageID { get { return _MessageID; } set { _MessageID = value; } }

        public frmResend()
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
            this.cmdSend = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new Point(80, 12);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(270, 20);
            this.txtServer.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 46);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Queue:";
            // 
            // txtQueue
            // 
            this.txtQueue.Location = new Point(80, 42);
            this.txtQueue.Name = "txtQueue";
            this.txtQueue.Size = new Size(270, 20);
            this.txtQueue.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 76);
            this.label3.Name = "label3";
            this.label3.Size = new Size(32, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "User:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new Point(80, 72);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(168, 20);
            this.txtUser.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 106);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Password:";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new Point(80, 102);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new Size(168, 20);
            this.txtPwd.TabIndex = 7;
            // 
            // cmdSend
            // 
            this.cmdSend.Location = new Point(246, 136);
            this.cmdSend.Name = "cmdSend";
            this.cmdSend.Size = new Size(104, 30);
            this.cmdSend.TabIndex = 8;
            this.cmdSend.Text = "Send";
            this.cmdSend.UseVisualStyleBackColor = true;
            this.cmdSend.Click += new EventHandler(this.cmdSend_Click);
            // 
            // frmResend
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(370, 180);
            this.Controls.Add(this.cmdSend);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtQueue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.label1);
            this.Name = "frmResend";
            this.Text = "Send the Message to a Queue";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void cmdSend_Click(object sender, EventArgs e)
        {
            ConnectionFactory factory = null;
            TIBCO.EMS.Connection connection = null;
            TIBCO.EMS.Session session = null;
            TIBCO.EMS.Queue destination = null;
            MessageProducer producer = null;
            try
            {
                factory = new ConnectionFactory(txtServer.Text);

                connection = factory.CreateConnection(txtUser.Text, txtPwd.Text);
                // The session is not transacted and uses automatic acknowledgement, so the send
                // takes effect without a commit.
                session = connection.CreateSession(false, Session.AUTO_ACKNOWLEDGE);
                destination = session.CreateQueue(txtQueue.Text);

                producer = session.CreateProducer(destination);
                // The message is built from whatever XmlMessage holds at click time, so callers
                // must set it before the user clicks Send.
                producer.Send(session.CreateTextMessage(XmlMessage));
                MessageBox.Show(String.Format("Message sent to {0}", txtQueue.Text), "Info", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                // Only the objects that were actually created are closed; if the connection
                // failed, both are still null and nothing is closed.
                if (connection != null)
                {
                    connection.Close();
                }
                if (session != null)
                {
                    session.Close();
                }
            }
        }
    }
}
