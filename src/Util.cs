using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TibcoMessageAdmin
{
    public class Util
    {
        /// <summary>
        /// Reads StoredQueues.xml beside the program, whose entries have the form Queue.ToString()
        /// writes, into the list and the combo box: a Queue and a QueueDetail under the same ID.
        /// </summary>
        public static void LoadQueues(ComboBox cboStoredQueues, ref List<Queue> queueList)
        {
            XmlDocument xd = new XmlDocument();
            xd.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StoredQueues.xml"));
            foreach (XmlNode node in xd.DocumentElement.SelectNodes("QueueDetail"))
            {
                Queue queue = new Queue();
                queue.ID = node.Attributes["ID"].Value;
                queue.Server = node["Server"].InnerText;
                queue.QueueName = node["Queue"].InnerText;
                queue.User = node["User"].InnerText;
                queue.Password = node["Password"].InnerText;
                queueList.Add(queue);

                QueueDetail queueDetail = new QueueDetail();
                queueDetail.ID = queue.ID;
                queueDetail.Display = string.Format("{0} on {1}", queue.QueueName, queue.Server);
                cboStoredQueues.Items.Add(queueDetail);
            }
        }
    }
}
