using System;
using System.Collections.Generic;
using System.Security;

namespace TibcoMessageAdmin
{
    public class Queue
    {
        private string _QueueName;
        private string _Server;
        private string _User;
        private string _Password;
        private string _ID;
        public string QueueName { get { return _QueueName; } set { _QueueName = value; } }
        public string Server { get { return _Server; } set { _Server = value; } }
        public string User { get { return _User; } set { _User = value; } }
        public string Password { get { return _Password; } set { _Password = value; } }
        public string ID { get { return _ID; } set { _ID = value; } }


        public override string ToString()
        {
            // Builds an XML fragment by string formatting, with each value escaped. The ID
            // attribute is a fresh GUID on every call, so two renderings of the same queue never
            // match; the stored ID property is ignored.
            return string.Format("<QueueDetail ID='{0}'>{1}<Server>{2}</Server>{1}<Queue>{3}</Queue>{1}<User>{4}</User>{1}<Password>{5}</Password>{1}</QueueDetail>{1}", Guid.NewGuid().ToString("N"), Environment.NewLine, SecurityElement.Escape(Server), SecurityElement.Escape(QueueName), SecurityElement.Escape(User), SecurityElement.Escape(Password));
        }


    }


    public class QueueDetail
    {
        private string _ID;
        private string _Display;

        public string ID { get { return _ID; } set { _ID = value; } }
        public string Display { get { return _Display; } set { _Display = value; } }

        /// <summary>
        /// Returns Display so a list control shows this text for the item.
        /// </summary>
        public override string ToString()
        {
            return Display;
        }


    }
}
