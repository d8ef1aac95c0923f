using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using TIBCO.EMS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TibcoMessageAdmin.Tests
{
    // Runs the stand-in EMS server of stubs/ on a port of its own while the tests run.
    public class EmsServerFixture : IDisposable
    {
        /// <summary>
        /// A port of the tests' own; it must match the port argument given to the server process
        /// below.
        /// </summary>
        public const string Url = "tcp://localhost:17222";
        /// <summary>
        /// Started by a field initializer, so the process is launched before the constructor runs;
        /// standard output is redirected so the constructor can wait on it.
        /// </summary>
        Process server = Process.Start(new ProcessStartInfo("mono", "EmsServer.exe 17222")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        });

        /// <summary>
        /// Blocks until the server prints its listening line, so no test connects before the
        /// listener has started.
        /// </summary>
        public EmsServerFixture() { server.StandardOutput.ReadLine(); }

        /// <summary>
        /// The server loops forever, so killing the process is the only way to stop it.
        /// </summary>
        public void Dispose() { server.Kill(); }
    }

    /// <summary>
    /// IClassFixture shares one server among all the tests in the class, while IDisposable closes
    /// each test's own window.
    /// </summary>
    public class BrowserUITests : IClassFixture<EmsServerFixture>, IDisposable
    {
        const string Order = "<order><id>7</id></order>";
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets a fresh
        /// window and an empty windows list.
        /// </summary>
        BrowserUI ui = new BrowserUI();
        /// <summary>
        /// Captions of the windows opened during the test, in the order Answering handled them.
        /// </summary>
        List<string> windows = new List<string>();

        // Mono's file dialog can deadlock when accepted while it makes thumbnails of the images in
        // its folder, so the main window's dialogs open in a folder of the tests' own.
        static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TibcoMessageAdmin.Tests")).FullName;

        public BrowserUITests()
        {
            // Finds every FileDialog field of BrowserUI by reflection, whatever its name, and
            // points it at Folder.
            foreach (FieldInfo field in typeof(BrowserUI).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(FileDialog).IsAssignableFrom(f.FieldType)))
                ((FileDialog)field.GetValue(ui)).InitialDirectory = Folder;
            // The window is shown so its controls are visible; PerformClick does nothing on a
            // button that cannot be selected.
            ui.Show();
        }

        public void Dispose() { ui.Close(); }

        /// <summary>
        /// Searches the whole control tree by name and takes the first match; with no match, the
        /// indexing throws.
        /// </summary>
        T Get<T>(string name) where T : Control { return (T)ui.Controls.Find(name, true)[0]; }

        XmlRender.XmlBrowser XmlView { get { return Get<XmlRender.XmlBrowser>("xmlBrowser1"); } }

        RichTextBox TextView { get { return Get<RichTextBox>("richTextBox1"); } }

        // Runs act; each window that opens meanwhile has its caption noted, and is closed if it is
        // a message box or answer is null, else handed to answer.
        void Answering(Action act, Action<Form> answer)
        {
            // Windows that were open before act start out in known, so only new ones are handled;
            // Add returns false for a form already seen, so each window is handled once.
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A Windows Forms timer ticks on the UI thread, including inside the nested message
            // loop of a modal dialog or message box that act opens. That is how an answer runs
            // while act is still blocked.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList runs the filter once, so each new visible form is added to known
                    // before its work is queued. BeginInvoke defers that work until the form's own
                    // message loop picks it up.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && known.Add(f)).ToList())
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            windows.Add(form.Text);
                            // Message boxes are recognized by their runtime type name,
                            // MessageBoxForm.
                            if (answer == null || form.GetType().Name == "MessageBoxForm")
                                form.Close();
                            else
                                answer(form);
                        });
                };
                timer.Start();
                // The using disposes the timer once act returns, so windows that open afterwards
                // are not answered here.
                act();
            }
        }

        void Click(string button, Action<Form> answer = null)
        {
            Answering(() => Get<Button>(button).PerformClick(), answer);
        }

        // Types the path into the file dialog and accepts it, as a user would.
        static Action<Form> Choose(string path)
        {
            return dialog =>
            {
                // The file name box is the dialog's editable drop-down combo box; setting its text
                // and pressing the accept button opens or saves that path.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.AcceptButton.PerformClick();
            };
        }

        static string File(string extension, string content = null)
        {
            // A fresh name per call, so files from different tests never collide. Without content
            // the file is only named, not created, ready for a save dialog to write.
            string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + extension);
            if (content != null)
                System.IO.File.WriteAllText(path, content);
            return path;
        }

        static void Send(string queue, params string[] texts)
        {
            // Goes straight through the EMS client rather than the window to set up queue
            // contents; the user and password are empty.
            var connection = new ConnectionFactory(EmsServerFixture.Url).CreateConnection("", "");
            var session = connection.CreateSession(false, Session.AUTO_ACKNOWLEDGE);
            var producer = session.CreateProducer(session.CreateQueue(queue));
            foreach (string text in texts)
                producer.Send(session.CreateTextMessage(text));
            connection.Close();
        }

        /// <summary>
        /// Fills the server and queue boxes, clicks Show and returns the text of each listed
        /// message in list order; the server defaults to the test server.
        /// </summary>
        string[] List(string queue, string server = EmsServerFixture.Url)
        {
            Get<TextBox>("txtServer").Text = server;
            ui.txtQueue.Text = queue;
            Click("cmdShow");
            return Get<ListBox>("listBox1").Items.Cast<CustMsg>().Select(m => m._txtMessage.Text).ToArray();
        }

        // Changes the text in the open edit window, then closes it.
        void Edit(Func<string, string> change)
        {
            // Single throws unless exactly one edit window is open.
            frmEdit edit = Application.OpenForms.OfType<frmEdit>().Single();
            Control box = edit.Controls.Find("txtXml", true)[0];
            box.Text = change(box.Text);
            // Closing through Answering lets an Error box raised by the close, as for malformed
            // XML, be recorded and dismissed.
            Answering(edit.Close, null);
        }

        static string SavedXml(string path)
        {
            var xd = new XmlDocument();
            xd.Load(path);
            // Compares the root element's markup, so an XML declaration or insignificant
            // whitespace in the file does not affect the result.
            return xd.DocumentElement.OuterXml;
        }

        [Fact]
        public void PickingAStoredQueueFillsTheConnectionFields()
        {
            var stored = Get<ComboBox>("cboStoredQueues");
            // Stored queues read by Util.LoadQueues show as the queue name on the server, in file
            // order.
            Assert.Equal(new[] { "orders on tcp://localhost:7222", "orders.errors on tcp://localhost:7222" },
                stored.Items.Cast<object>().Select(item => item.ToString()));
            // Selecting an entry copies its server, queue, user and password into the four
            // connection boxes.
            stored.SelectedIndex = 1;
            Assert.Equal(new[] { "tcp://localhost:7222", "orders.errors", "support", "support" },
                new[] { "txtServer", "txtQueue", "txtUser", "txtPwd" }.Select(name => Get<TextBox>(name).Text));
        }

        [Fact]
        public void ListMessagesShowsEveryMessageAndConsumesNone()
        {
            Send("list", Order, "plain text");
            Assert.Equal(new[] { Order, "plain text" }, List("list"));
            // A second listing gives the same two messages, which shows that browsing takes
            // nothing off the queue.
            Assert.Equal(new[] { Order, "plain text" }, List("list"));
            Assert.Empty(windows);
        }

        [Fact]
        public void ListMessagesShowsAnErrorBoxForADeadServerOrNoQueueAndTheWindowGoesOn()
        {
            Send("after.error", "kept");
            // Port 1 has no server and an empty queue name is refused; each gives an Error box and
            // an empty list, and the queue keeps its message afterwards.
            Assert.Empty(List("after.error", "tcp://localhost:1"));
            Assert.Empty(List(""));
            Assert.Equal(new[] { "Error", "Error" }, windows);
            Assert.Equal(new[] { "kept" }, List("after.error"));
        }

        [Fact]
        public void PurgeQueueEmptiesTheQueue()
        {
            Send("purge", Order, "plain text");
            Assert.Equal(2, List("purge").Length);
            // Purges the queue named in the boxes that the last List call filled.
            Click("button1");
            Assert.Empty(List("purge"));
        }

        [Fact]
        public void SelectingAMessageShowsXmlInTheXmlViewAndTextInTheTextView()
        {
            Send("view", Order, "plain text");
            List("view");
            Get<ListBox>("listBox1").SelectedIndex = 0;
            // XML goes to the XML view and other text to the rich text view, and only one of the
            // two is visible at a time.
            Assert.True(XmlView.Visible && !TextView.Visible);
            Assert.Contains("<id>7</id>", XmlView.Text);
            Get<ListBox>("listBox1").SelectedIndex = 1;
            Assert.True(TextView.Visible && !XmlView.Visible);
            Assert.Equal("plain text", TextView.Text);
        }

        [Fact]
        public void SaveMessageAsWritesTheShownXmlOrText()
        {
            Send("save", Order, "plain text");
            List("save");
            string xmlFile = File(".xml"), textFile = File(".txt");
            Get<ListBox>("listBox1").SelectedIndex = 0;
            Click("cmdSave", Choose(xmlFile));
            Get<ListBox>("listBox1").SelectedIndex = 1;
            // A save dialog closed without a choice writes nothing and leaves the window ready for
            // the next save.
            Click("cmdSave");
            Click("cmdSave", Choose(textFile));
            Assert.Equal(Order, SavedXml(xmlFile));
            Assert.Equal("plain text", System.IO.File.ReadAllText(textFile));
        }

        [Fact]
        public void LoadFromFileShowsXmlInTheXmlViewAndAnyOtherFileAsText()
        {
            Send("load", "<shown/>");
            List("load");
            Get<ListBox>("listBox1").SelectedIndex = 0;
            // Loading a file replaces what the selected message showed, so the save below writes
            // the file's content rather than the queue message.
            Click("button2", Choose(File(".xml", Order)));
            Assert.True(XmlView.Visible && !TextView.Visible);
            string saved = File(".xml");
            Click("cmdSave", Choose(saved));
            Assert.Equal(Order, SavedXml(saved));

            string text = File(".txt", "not <xml");
            Click("button2", Choose(text));
            Assert.True(TextView.Visible && !XmlView.Visible);
            // The file is changed and then a load dialog is cancelled; the earlier text stays, so
            // a cancelled load reloads nothing.
            System.IO.File.WriteAllText(text, "changed");
            Click("button2");
            Assert.Equal("not <xml", TextView.Text);
        }

        [Fact]
        public void EditMessageShowsAndSavesTheChangeOrSaysWhyNot()
        {
            Click("button2", Choose(File(".xml", Order)));
            Click("cmdEdit");
            // Replacing 7 with 8 in the edit window updates the XML view once the window closes.
            Edit(xml => xml.Replace("7", "8"));
            Assert.Contains("<id>8</id>", XmlView.Text);
            Click("cmdEdit");
            // Malformed XML is refused with an Error box and the earlier valid content stays, as
            // the save below shows.
            Edit(xml => "<order>");
            Assert.Equal("Error", windows.Last());
            string saved = File(".xml");
            Click("cmdSave", Choose(saved));
            Assert.Equal("<order><id>8</id></order>", SavedXml(saved));

            Click("button2", Choose(File(".txt", "plain text")));
            Click("cmdEdit");
            Edit(text => text + " changed");
            Assert.Equal("plain text changed", TextView.Text);
        }

        [Fact]
        public void SendPutsTheShownMessageOnTheQueueGivenOrSaysWhyNot()
        {
            Click("button2", Choose(File(".xml", Order)));
            Get<TextBox>("txtServer").Text = "tcp://localhost:1";
            Click("cmdSend", form =>
            {
                var resend = (frmResend)form;
                var send = (Button)resend.Controls.Find("cmdSend", true)[0];
                // The first Send gives Error; once the server and queue are filled in, the second
                // gives Info and the message reaches the queue.
                send.PerformClick();
                resend.txtServer.Text = EmsServerFixture.Url;
                resend.txtQueue.Text = "sent";
                send.PerformClick();
                resend.Close();
            });
            // Captions in order: the file dialog, the send dialog, then the two message boxes
            // raised inside it.
            Assert.Equal(new[] { "Open", "Send the Message to a Queue", "Error", "Info" }, windows);
            Assert.Equal(new[] { Order }, List("sent"));
        }

        [Fact]
        public void WithNothingShownSaveEditAndSendSaySoAndOpenNothing()
        {
            Click("cmdSave");
            Click("cmdEdit");
            Click("cmdSend");
            // Each of the three buttons answers with an Info box when nothing has been loaded or
            // selected.
            Assert.Equal(new[] { "Info", "Info", "Info" }, windows);
            Assert.Empty(Application.OpenForms.OfType<frmEdit>());
        }
    }
}
