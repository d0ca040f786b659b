// Stand-in for the maker's message-broker client.
using System;

namespace Braroro.Elvovia.TC.Libs.Messaging
{
    public interface IMessageBroker : IDisposable
    {
        string Name { get; set; }

        /// <summary>
        /// True once the message is queued.
        /// </summary>
        bool Send(string queue, object message);
    }
}
