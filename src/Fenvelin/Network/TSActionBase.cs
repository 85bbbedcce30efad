/*
 * Base of every action: it wraps one TSMessage, and subclass constructors add typed values to it
 * for sending. On receipt TSActionManager creates the type, calls parse to swap in the received
 * message, and then calls run.
 */
namespace Fenvelin.Network
{
    public abstract class TSActionBase
    {
        private TSMessage m_Message;

        public TSActionBase()
        {
            TSDebug.Info3("[TSActionBase] " + GetType().Name + " Created.");
            // Every instance first builds an empty message from its class name, including an
            // instance that is about to receive a message through parse.
            m_Message = new TSMessage(GetType().Name);
        }

        protected internal TSMessage GetMessage()
        {
            return m_Message;
        }

        public ushort GetAction()
        {
            return m_Message.GetAction();
        }

        public int GetByteCount()
        {
            return m_Message.GetByteCount();
        }

        public int GetIntCount()
        {
            return m_Message.GetIntCount();
        }

        public int GetStringCount()
        {
            return m_Message.GetStringCount();
        }

        protected void AddByte(byte byteData)
        {
            m_Message.AddByte(byteData);
        }

        protected void AddInt(int intData)
        {
            m_Message.AddInt(intData);
        }

        protected void AddString(string strData)
        {
            m_Message.AddString(strData);
        }

        public void parse(TSMessage iMsg)
        {
            // The message is replaced, not merged: values added by a constructor are dropped, and
            // the Get methods read from the received message afterwards.
            m_Message = iMsg;
        }

        protected internal byte GetByte(int index)
        {
            return m_Message.GetByte(index);
        }

        protected internal int GetInt(int index)
        {
            return m_Message.GetInt(index);
        }

        protected internal string GetString(int index)
        {
            return m_Message.GetString(index);
        }

        public virtual void run(TSClient session)
        {
            TSDebug.Info3("[ActionBase] This action do nothing.");
        }
    }
}
