/*
 * On each timer tick, reads the MAC detection records for the current day from each managed device
 * folder's daily database file and sends them as one batch of measurements. ExecuteAsync disposes
 * the broker when disabled, or else names it and starts the timer. OnTimerElapsed walks the root
 * tree and merges the results of ManageMeasurement, which opens the matching file.
 * ManageMeasurement turns the rows between the timer options' expiration and now into one
 * measurement per distinct MAC. SendMessage then publishes the gathered list. Exceptions are
 * caught per folder and per tick and logged.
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

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Tasks
{
    internal class MeasurementTask : HostedServiceBase
    {
        private readonly IMessageBroker messageBroker;
        private readonly IStatusMap statusMap;
        private readonly IMeasurementTaskConfig config;
        private readonly IServiceConfig serviceConfig;

        public MeasurementTask(IMessageBroker messageBroker, IStatusMap statusMap, IMeasurementTaskConfig config,IServiceConfig serviceConfig)
        {
            // A null dependency fails construction immediately rather than during a tick.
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

            // The broker is named after the concrete type, MeasurementTask.
            this.messageBroker.Name = GetType().Name;

            // The timer's options are read again in ManageMeasurement, both for the start of the
            // query window and for each sample's period.
            this.StartTimer(this.config.Timer);

            return Task.CompletedTask;
        }

        protected override void OnTimerElapsed(object state)
        {
            try
            {
                // Folders at every depth are visited; names that are not managed are filtered out
                // inside ManageMeasurement.
                List<string> directories = serviceConfig.RootPath.GetDirectories();
                
                List<Measurement> measurements=new List<Measurement>();
                
                foreach (string directory in directories)
                {
                    List<Measurement> deviceMeasurements = ManageMeasurement(directory);
                    if (deviceMeasurements != null)
                    {
                        // Lists from all folders are merged, so one message can carry measurements
                        // for several assets.
                        measurements.AddRange(deviceMeasurements);
                    }
                }
                
                // A tick with no measurements from any folder sends nothing and only logs a
                // warning.
                if (measurements.Any())
                {
                    SendMessage(measurements);    
                }
                else
                {
                    Logger.Warn("no Measurement found");
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e);
            }
        }

        /// <summary>
        /// Returns null when the folder contributes nothing. That happens for an unmanaged id, no
        /// database file for the day, no expiration from the timer options, an unknown uid, no rows
        /// in the window, or an exception.
        /// </summary>
        private List<Measurement> ManageMeasurement(string path)
        {
            try
            {
                // The local now is both the end of the query window and the source of the day's
                // file name.
                DateTime date = Clock.Now.ToLocalTime();
                
                
                Logger.Debug($"LOGGER DATE {date}");
                
                // Day and month are zero-padded and followed by the four-digit year, giving
                // ddMMyyyy. For example, day 5 and month 11 give a name starting "0511".
                string dbName = $"{ConvertIntToString(date.Day)}{ConvertIntToString(date.Month)}{date.Year}";
                string id=path.GetDirectoryName();
                if (!serviceConfig.IdsToManage.Any(x => x == id))
                {
                    Logger.Debug($"id not manage id={id}");
                    
                    return null;
                }

                // Only .mdb files in the folder itself are searched. The first one whose full path
                // contains the date string is used.
                string dbPath = path.GetFiles("*.mdb").FirstOrDefault(x => x.Contains(dbName));

                if (dbPath == null)
                {
                    Logger.Warn($"db not found id={id} dbName={dbName} path={path}");  
                    
                    return null;
                }
                
                // The window start comes from the timer options. If they give no expiration for
                // now, the folder is skipped.
                if (!this.timer.Options.TryGetExpiration(date, out DateTime expiration))
                {
                    Logger.Warn($"intervall not found");
                    return null;
                }

                // The uid lookup comes before the database is opened, so devices without a mapping
                // never cause the file to be read.
                string uid = statusMap.GetUid(id, serviceConfig.SystemUid);
                if (uid == null)
                {
                    Logger.Warn($"Uid not found start={expiration} end={date} id={id} dbName={dbName} path={path}");
                    return null;
                }


                using MyDbContext context = new MyDbContext(dbPath);
                // The context is disposed when the method returns. The Where clause is part of the
                // database query and is inclusive at both ends. Grouping runs in memory after
                // ToList and yields one measurement per distinct MAC, with the MAC string as the
                // sample value.
                List<Measurement> macRecordsGrouped = context.MACRecords
                                                      .Where(x => x.DateTime >= expiration && x.DateTime <= date)
                                                      .ToList()
                                                      .GroupBy(x => x.Mac)
                                                      .Select(x =>
                                                       {
                                                           // The sample time comes from the first row of the
                                                           // group in query order, converted to UTC. Because
                                                           // the rows are not sorted, it need not be the
                                                           // earliest detection.
                                                           DateTime time = x.First().DateTime.ToUniversalTime();
                                                           return new Measurement
                                                           {
                                                               AssociatedAsset = uid,
                                                               MeasurementTime = Clock.Now,
                                                               Type =  MeasurementType.Total,
                                                               Samples =
                                                                   new List<Sample>
                                                                   {
                                                                       new Sample
                                                                       {
                                                                           // Every sample gets a fixed accuracy of 100, the
                                                                           // configured vehicle tag as its origin, and the
                                                                           // timer interval as its period.
                                                                           Accuracy = 100,
                                                                           Origin = new DataSource(DataSourceType.SAK,
                                                                               this.config.VehicleTag),
                                                                           Type = new SampleTypeInfo(SampleType.Byte),
                                                                           Period = this.timer.Options.Interval,
                                                                           Value = x.Key,
                                                                           SampleTime = time
                                                                       }
                                                                   }
                                                           };
                                                       }).ToList();
                
                foreach (var measure in macRecordsGrouped)
                {
                    Logger.Warn($"MEASUREMENTTIME {measure.MeasurementTime}");
                }

                // An empty window is handled like a missing file, so nothing from this folder is
                // sent.
                if (macRecordsGrouped.Count == 0)
                {
                    Logger.Warn($"measure not found start={expiration} end={date} id={id} dbName={dbName} path={path}");
                    return null;
                }
                
                return macRecordsGrouped;
                
                
                
            }
            catch (Exception e)
            {
                Logger.Warn(e);
                return null;
            }
        }

        private DateTime GetLocalTimeZone(DateTime date)
        {
            TimeZoneInfo tzInfo=TimeZoneInfo.FindSystemTimeZoneById(serviceConfig.LocalTimeZone);
            return TimeZoneInfo.ConvertTime(date, tzInfo);
        }
        /// <summary>
        /// A failed send is only logged, and the list is dropped afterwards.
        /// </summary>
        private void SendMessage(List<Measurement> measurements)
        {
            try
            {
                MeasurementCollection messages = new MeasurementCollection(measurements);
                if (this.messageBroker.Send(this.config.OutcomingQueue, messages))
                {
                    Logger.Debug("Sent measurements status. " + messages.ToStringLog());
                }
                else
                {
                    Logger.Warn("measurement has not been sent. " + messages.ToStringLog());
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e);
            }
        }

        /// <summary>
        /// Pads a single digit with a leading zero: 7 becomes "07", while 12 stays "12".
        /// </summary>
        private static string ConvertIntToString(int value)
        {
            if (value < 10)
            {
                return $"0{value}";
            }
            return value.ToString();
        }
    }


}
