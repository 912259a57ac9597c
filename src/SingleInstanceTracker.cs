/*
 * Decides at construction whether this process is the first to claim a named IPC port, and from
 * then on either serves its enforcer to later processes or forwards calls to the first one's. The
 * first try in the constructor only learns which role applies; the second sets that role up, and
 * any exception there disposes what was registered and is rethrown as SingleInstancingException.
 * Dispose releases the published proxy and the registered channel, and repeated calls do nothing.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace SplInter
{
    /// <summary>
    /// Lets one instance of the program run. The first instance publishes a SingleInstanceProxy of
    /// its enforcer over an IPC channel named after the tracker; registering that channel fails
    /// while another process holds the name, so a later instance connects to the published proxy
    /// instead, tells the enforcer that it was started and can hand it a message.
    /// </summary>
    public class SingleInstanceTracker : IDisposable
    {
        private const string PROXY_URI = "SingleInstanceProxy";

        private IChannel m_channel;
        private bool m_isFirstInstance;
        private ISingleInstanceEnforcer m_enforcer;
        private SingleInstanceProxy m_proxy;
        private bool m_disposed = false;

        public SingleInstanceTracker(string name, SingleInstanceEnforcerRetriever enforcerRetriever)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "name cannot be null or empty.");
            if (null == enforcerRetriever)
                throw new ArgumentNullException("enforcerRetriever", "enforcerRetriever cannot be null.");

            // Spaces become underscores, so "My App" yields the channel and port name "My_App";
            // the same name builds the client URL below, so both sides agree on it.
            string portName = name.Replace(' ', '_');
            try
            {
                IDictionary props = new Hashtable();
                props["name"] = portName;
                props["portName"] = portName;
                props["exclusiveAddressUse"] = true;
                IpcServerChannel server = new IpcServerChannel(props, null);
                ChannelServices.RegisterChannel(server, false);
                m_channel = server;
                m_isFirstInstance = true;
            }
            catch (Exception)
            {
                // another process holds the channel's name
                m_isFirstInstance = false;
            }

            try
            {
                if (m_isFirstInstance)
                {
                    // Only the first instance asks the retriever for an enforcer; a later instance
                    // never calls it.
                    m_enforcer = enforcerRetriever();
                    if (null == m_enforcer)
                        throw new InvalidOperationException("The retriever gave no enforcer.");
                    m_proxy = new SingleInstanceProxy(m_enforcer);
                    RemotingServices.Marshal(m_proxy, PROXY_URI, typeof(SingleInstanceProxy));
                }
                else
                {
                    IpcClientChannel client = new IpcClientChannel();
                    ChannelServices.RegisterChannel(client, false);
                    m_channel = client;
                    SingleInstanceProxy proxy = (SingleInstanceProxy)Activator.GetObject(
                        typeof(SingleInstanceProxy), "ipc://" + portName + "/" + PROXY_URI);
                    m_enforcer = proxy.Enforcer;
                    // The start is announced to the first instance before this constructor
                    // returns; no message is sent here.
                    m_enforcer.OnNewInstanceCreated(EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Disposing before rethrowing unregisters whichever channel had already been
                // stored and disconnects a published proxy, so a failed construction leaves
                // neither behind.
                Dispose();
                throw new SingleInstancingException("Failed to set up the single-instance channel " + portName + ".", e);
            }
        }

        public bool IsFirstInstance
        {
            get { return m_isFirstInstance; }
        }

        /// <summary>
        /// The first instance's enforcer; in a later instance a remote proxy of it.
        /// </summary>
        public ISingleInstanceEnforcer Enforcer
        {
            get { return m_enforcer; }
        }

        public void SendMessageToFirstInstance(object message)
        {
            // Only a later instance may send, since in the first instance m_enforcer is the local
            // object itself.
            if (m_isFirstInstance)
                throw new InvalidOperationException("This is the first instance.");
            try
            {
                m_enforcer.OnMessageReceived(new MessageEventArgs(message));
            }
            catch (Exception e)
            {
                throw new SingleInstancingException("Failed to send the message to the first instance.", e);
            }
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            // Set before anything is released, so a second call returns at once.
            m_disposed = true;
            if (null != m_proxy)
            {
                // The proxy is disconnected before its channel is unregistered.
                RemotingServices.Disconnect(m_proxy);
                m_proxy = null;
            }
            if (null != m_channel)
            {
                ChannelServices.UnregisterChannel(m_channel);
                m_channel = null;
            }
        }
    }
}
