/*
 * Editor window made of one text box that fills the form, multiline with both scroll bars and no
 * word wrap, so each line of a message stays on one line. The caller sets the text through xml
 * before showing the window and reads it back through xml once the user has edited it.
 */
namespace TibcoMessageAdmin
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmEdit : Form
    {
        TextBox txtXml;

        private IContainer components = null;

        public frmEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text being edited: what the user typed is what it gives back when the window closes.
        /// </summary>
        public string xml
        {
            get
            {
                return txtXml.Text;
            }
            set
            {
                txtXml.Text = value;
            }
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
            this.txtXml = new TextBox();
            this.SuspendLayout();
            // 
            // txtXml
            // 
            this.txtXml.Dock = DockStyle.Fill;
            this.txtXml.Multiline = true;
            this.txtXml.Name = "txtXml";
            this.txtXml.ScrollBars = ScrollBars.Both;
            this.txtXml.TabIndex = 0;
            this.txtXml.WordWrap = false;
            // 
            // frmEdit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.txtXml);
            this.Name = "frmEdit";
            this.Text = "Edit Message";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
