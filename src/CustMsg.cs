using TIBCO.EMS;

namespace TibcoMessageAdmin
{
    public class CustMsg
    {
        public TextMessage _txtMessage;

        public CustMsg(TextMessage msg)
        {
            _txtMessage = msg;
        }

        public string MessageID { get { return _txtMessage.MessageID; } }

        /// <summary>
        /// Returns the message ID so the list box shows this text for the item.
        /// </summary>
        public override string ToString()
        {
            return MessageID;
        }
    }
}
