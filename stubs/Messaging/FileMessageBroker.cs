// Stand-in for the message queue: appends each message as one JSON line to
// <MessageBroker:QueueFolder>/<queue>.jsonl.
using System;
using System.IO;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Microsoft.Extensions.Configuration;

namespace Braroro.Elvovia.TC.Libs.Messaging
{
    public class FileMessageBroker : IMessageBroker
    {
        private static readonly object WriteLock = new object();
        private readonly string queueFolder;

        public FileMessageBroker(IConfiguration configuration)
        {
            this.queueFolder = configuration["MessageBroker:QueueFolder"];
        }

        public string Name { get; set; }

        public bool Send(string queue, object message)
        {
            string line = message.ToStringLog() + Environment.NewLine;
            lock (WriteLock)
            {
                Directory.CreateDirectory(this.queueFolder);
                File.AppendAllText(Path.Combine(this.queueFolder, queue + ".jsonl"), line);
            }
            return true;
        }

        /// <summary>
        /// Holds no connection, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
