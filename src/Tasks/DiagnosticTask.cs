/*
 * On each timer tick, checks how recently the diagnostic file in each managed device folder under
 * the root path was written, and sends the results to an outgoing queue as one batch of status
 * records. ExecuteAsync either disposes the broker when disabled, or names the broker and starts
 * the timer. On each tick OnTimerElapsed walks the directory tree, ManageDiagnostic builds at most
 * one status per folder, GetStatus decides between OK and Failure against the tolerance, and
 * SendMessage publishes the collection. Exceptions are caught and logged inside the tick.
 */
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.Abstractions.Elvovia;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Extensions;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Model;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository.Model;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Tasks
{
    internal class DiagnosticTask : HostedServiceBase
    {
        private readonly IMessageBroker messageBroker;
        private readonly IStatusMap statusMap;
        private readonly IDiagnosticTaskConfig config;
        private readonly IServiceConfig serviceConfig;

        public DiagnosticTask(IMessageBroker messageBroker, IStatusMap statusMap, IDiagnosticTaskConfig config, IServiceConfig serviceConfig)
        {
            // Each dependency is required, so a null fails construction at once rather than on the
            // first tick.
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.statusMap = statusMap ?? throw new ArgumentNullException(nameof(statusMap));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.serviceConfig = serviceConfig ?? throw new ArgumentNullException(nameof(serviceConfig));
        }

        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // When the task is disabled, the broker is released and no timer is started here.
            if (!this.config.Enabled)
            {
                this.messageBroker.Dispose();
                return Task.CompletedTask;
            }

            // The broker is named after the concrete type, DiagnosticTask.
            this.messageBroker.Name = GetType().Name;

            // Ticks repeat on config.Timer. The returned task completes straight away, and the
            // work happens in OnTimerElapsed.
            this.StartTimer(this.config.Timer);

            return Task.CompletedTask;
        }

        protected override void OnTimerElapsed(object state)
        {
            try
            {
                // Folders at every depth under RootPath are visited, but only those whose own name
                // is in IdsToManage produce a status.
                List<string> directories = serviceConfig.RootPath.GetDirectories();
                
                List<DiagnosticStatus> diagnostics=new List<DiagnosticStatus>();
                
                foreach (string directory in directories)
                {
                    DiagnosticStatus status = ManageDiagnostic(directory);
                    if (status != null)
                    {
                        diagnostics.Add(status);
                    }
                }
                
                // One message per tick carries all the statuses. Nothing is sent when no folder
                // produced one.
                if (diagnostics.Any())
                {
                    SendMessage(diagnostics);    
                }
                else
                {
                    Logger.Warn("diagnostic not found");
                }
            }
            catch (Exception e)
            {
                // Catching here keeps an error, such as a missing RootPath, from escaping the
                // timer callback.
                Logger.Warn(e);
            }
        }

        /// <summary>
        /// Returns null for a folder to skip: an unmanaged id, an unknown uid or an error. Returns
        /// a Status 0 record keyed by the folder id when no diagnostic file matches. Otherwise it
        /// returns an OK or Failure record keyed by the mapped uid.
        /// </summary>
        private DiagnosticStatus ManageDiagnostic(string path)
        {
            try
            {
                string id = path.GetDirectoryName();
                // The folder name must match a configured id exactly, including case.
                if (!serviceConfig.IdsToManage.Any(x => x == id))
                {
                    Logger.Debug($"id not manage id={id}");
                    
                    return null;
                }
                
                // This is a substring match on the full paths returned by GetFiles. The first file
                // whose path contains config.FileName is used, and listing order decides between
                // several matches.
                string fileName = path.GetFiles().FirstOrDefault(x => x.Contains(this.config.FileName));
                if (string.IsNullOrEmpty(fileName))
                {
                    Logger.Warn($"diagnostic file not found id={id} fileName={this.config.FileName}");
                    
                    // This record carries the raw folder id as AssociatedAsset, since the uid
                    // lookup only happens further down.
                    return new DiagnosticStatus
                    {
                        LastUpdateTime = Clock.Now.ToLocalTime(),
                        AssociatedAsset = id,
                        Status = 0,
                        StatusTime = Clock.Now.ToLocalTime(),
                    };
                }
                
                // GetLastWriteTime returns local time, which matches the local now it is compared
                // with.
                DateTime fileDateTime = System.IO.File.GetLastWriteTime(fileName);
                // Maps the folder id within serviceConfig.SystemUid to the asset uid put on the
                // message; null means there is no mapping.
                string uid = statusMap.GetUid(id, serviceConfig.SystemUid);
                if (uid == null)
                {
                    Logger.Warn($"Uid not found id={id} path={path}");
                    return null;
                }

                DateTime now = Clock.Now.ToLocalTime();

                (int Status, DateTime LastDate) status = GetStatus(fileDateTime, now, this.config.ToleranceCheck);

                return new DiagnosticStatus
                {
                    LastUpdateTime = status.LastDate,
                    AssociatedAsset = uid,
                    Status = status.Status,
                    StatusTime = status.LastDate
                };
            }
            catch (Exception e)
            {
                Logger.Warn(e);
                return null;
            }
        }

        /// <summary>
        /// The age test uses the absolute difference, so a timestamp up to secondsRange in the
        /// future also counts as OK. Example: file at 10:00:00, now 10:00:45 and a range of 60
        /// gives OK with the file time; at 10:01:30 it gives Failure with now as the time.
        /// </summary>
        private static (int Status, DateTime LastDate) GetStatus(DateTime fileTime, DateTime now, int secondsRange)
        {
            if (Math.Abs((now-fileTime).TotalSeconds) <= secondsRange)
            {
                return ((int) Status.OK, fileTime);
            }
            return ((int) Status.Failure, now);

        }

        /// <summary>
        /// A failed send is only logged. The statuses are not kept, and the next tick rebuilds them
        /// from the files.
        /// </summary>
        private void SendMessage(List<DiagnosticStatus> diagnostics)
        {
            try
            {
                DiagnosticStatusCollection messages = new DiagnosticStatusCollection(diagnostics);
                if (this.messageBroker.Send(this.config.OutcomingQueue, messages))
                {
                    Logger.Debug("Sent diagnostic status. " + messages.ToStringLog());
                }
                else
                {
                    Logger.Warn("Diagnostic status has not been sent. " + messages.ToStringLog());
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e);
            }
        }
    }
}
