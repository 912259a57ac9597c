/*
 * Types for application startup and single-instance messaging over .NET Remoting. MessageEventArgs
 * carries a non-null, serializable message across the boundary. SingleInstanceProxy is a
 * by-reference object that exposes the running instance's enforcer to the remote side.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

using System.Runtime.Serialization;
using System.Drawing.Imaging;
using Gma.UserActivityMonitor;


namespace SplInter
{
    public interface IApp : IDisposable
	{
		System.Windows.Forms.Form MainForm {get;}
		void Start(string[] args);
	}

    public delegate ISingleInstanceEnforcer SingleInstanceEnforcerRetriever();
    public interface ISingleInstanceEnforcer
    {
        void OnMessageReceived(MessageEventArgs e);
        void OnNewInstanceCreated(EventArgs e);
    }

    /// <summary>
    /// Serializable so it can be copied across the remoting boundary. The wrapped message must also
    /// be serializable for the copy to succeed.
    /// </summary>
    [Serializable]
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(object message)
        {
            if (null == message)
                throw new ArgumentNullException("message", "message cannot be null.");
            this.message = message;
        }

        private object message;
        public System.Object Message
        {
            get { return message; }
        }
    }

    internal class SingleInstanceProxy : MarshalByRefObject
    {
        public SingleInstanceProxy(ISingleInstanceEnforcer enforcer)
        {
            if(null == enforcer)
                throw new ArgumentNullException("enforcer", "enforcer cannot be null.");
            this.enforcer = enforcer;
        }

        private ISingleInstanceEnforcer enforcer;
        public ISingleInstanceEnforcer Enforcer
        {
            get { return enforcer; }
        }

        /// <summary>
        /// A null lease keeps the proxy alive for the life of the app domain. Without it, remoting
        /// would disconnect the object when its default lease expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    [Serializable]
	public class SingleInstancingException : Exception
	{
		public SingleInstancingException()
		{
		}

		public SingleInstancingException(string message)
			: base(message)
		{
		}

		public SingleInstancingException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Protected serialization constructor needed to rebuild the exception after it crosses a
		/// remoting boundary.
		/// </summary>
		protected SingleInstancingException(
			SerializationInfo info, 
			StreamingContext context)
			: base(info, context)
		{
		}
	}
}
