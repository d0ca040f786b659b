/*
 * Each test lays out device folders under a fresh temporary root, builds the host through
 * ServiceProgram.CreateHost with the program's DependencyFactory and command-line settings, and
 * parses the single JSON line the file broker writes. Device gives a status file a chosen age, and
 * Database fills a dated MAC database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Libs.MicroserviceChassis;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository.Model;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Tests
{
    /// <summary>
    /// Runs the host as the program builds it on a temporary device root and reads what the broker
    /// stand-in wrote.
    /// </summary>
    public class TaskTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder for both device
        /// root and queue files; Dispose removes it recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        private string Root => Path.Combine(this.folder, "devices");

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public async Task DiagnosticReportsEachManagedFolderOnce()
        {
            this.Device("FRESH", "status.txt", DateTime.Now);
            this.Device("STALE", "status.txt", DateTime.Now.AddMinutes(-10));
            this.Device("MISSING", "other.txt", DateTime.Now);
            this.Device("UNMANAGED", "status.txt", DateTime.Now);
            this.Device("NOUID", "status.txt", DateTime.Now);

            // Managed ids are added from index 2. UNMANAGED is left out of the list, and only
            // FRESH and STALE get a uid under the system uid test.
            JsonElement message = await this.Run("diag", "--ServiceConfig:IdsToManage:2=FRESH", "--ServiceConfig:IdsToManage:3=STALE",
                "--ServiceConfig:IdsToManage:4=MISSING", "--ServiceConfig:IdsToManage:5=NOUID",
                "--StatusMap:test:FRESH=uid-fresh", "--StatusMap:test:STALE=uid-stale",
                "--DiagnosticTaskConfig:ToleranceCheck=60", "--DiagnosticTaskConfig:OutcomingQueue=diag");

            Dictionary<string, int> statuses = message.GetProperty("DiagnosticStatuses").EnumerateArray()
                .ToDictionary(x => x.GetProperty("AssociatedAsset").GetString(), x => x.GetProperty("Status").GetInt32());
            // FRESH is 0 s old, within the 60 s tolerance, so it is OK (1). STALE is 600 s old, so
            // it is Failure (2). MISSING holds only other.txt and is reported under its own id
            // with 0. NOUID and UNMANAGED must not appear. ToDictionary throws on a repeated
            // asset, which enforces once.
            Assert.Equal(new Dictionary<string, int> { ["uid-fresh"] = 1, ["uid-stale"] = 2, ["MISSING"] = 0 }, statuses);
        }

        [Fact]
        public async Task MeasurementSendsOneMeasurementPerMacInTheInterval()
        {
            // AA:01 has two records and AA:02 one, all within the last 20 seconds; AA:03 is five
            // minutes old and is expected to be left out.
            this.Database("WITHDB", ("AA:01", DateTime.Now.AddSeconds(-20)), ("AA:01", DateTime.Now.AddSeconds(-10)),
                ("AA:02", DateTime.Now.AddSeconds(-5)), ("AA:03", DateTime.Now.AddMinutes(-5)));
            // NODB is managed and has a uid but no database, so no measurement may carry uid-nodb.
            this.Device("NODB", "status.txt", DateTime.Now);

            JsonElement message = await this.Run("meas", "--ServiceConfig:IdsToManage:2=WITHDB", "--ServiceConfig:IdsToManage:3=NODB",
                "--StatusMap:test:WITHDB=uid-db", "--StatusMap:test:NODB=uid-nodb",
                "--MeasurementTaskConfig:VehicleTag=tag", "--MeasurementTaskConfig:OutcomingQueue=meas");

            List<JsonElement> measurements = message.GetProperty("Measurements").EnumerateArray().ToList();
            Assert.All(measurements, x => Assert.Equal("uid-db", x.GetProperty("AssociatedAsset").GetString()));
            // Assert.Single requires each measurement to hold exactly one sample, so AA:01's two
            // records must yield one sample.
            List<JsonElement> samples = measurements.Select(x => Assert.Single(x.GetProperty("Samples").EnumerateArray())).ToList();
            Assert.Equal(new[] { "AA:01", "AA:02" }, samples.Select(x => x.GetProperty("Value").GetString()).OrderBy(x => x));
            Assert.All(samples, x =>
            {
                Assert.Equal("tag", x.GetProperty("Origin").GetProperty("Tag").GetString());
                Assert.Equal("SAK", x.GetProperty("Origin").GetProperty("Type").GetString());
                Assert.Equal("00:01:00", x.GetProperty("Period").GetString());
            });
        }

        [Fact]
        public async Task DisabledTaskSendsNothing()
        {
            this.Database("WITHDB", ("AA:01", DateTime.Now.AddSeconds(-5)));

            await this.Run("meas", "--ServiceConfig:IdsToManage:2=WITHDB", "--StatusMap:test:WITHDB=uid-db",
                "--MeasurementTaskConfig:OutcomingQueue=meas", "--DiagnosticTaskConfig:OutcomingQueue=diag",
                "--DiagnosticTaskConfig:Enabled=false");

            // Run returns once meas.jsonl is written. Both queues share the folder, so a
            // diagnostic message sent before the host stopped would show up as diag.jsonl.
            Assert.False(File.Exists(Path.Combine(this.folder, "diag.jsonl")));
        }

        private void Device(string id, string fileName, DateTime writeTime)
        {
            string file = Path.Combine(this.Root, id, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            // Writing the file stamps the current time, so setting the last write time afterwards
            // gives it the age the test needs.
            File.SetLastWriteTime(file, writeTime);
        }

        private void Database(string id, params (string Mac, DateTime Time)[] records)
        {
            Directory.CreateDirectory(Path.Combine(this.Root, id));
            using MyDbContext context = new MyDbContext(Path.Combine(this.Root, id, $"MAC{DateTime.Now:ddMMyyyy}.mdb"));
            context.Database.EnsureCreated();
            context.MACRecords.AddRange(records.Select(x => new MACRecords { Mac = x.Mac, DateTime = x.Time }));
            context.SaveChanges();
        }

        /// <summary>
        /// Starts the host, waits until the first message on the queue is written whole and stops the
        /// host.
        /// </summary>
        private async Task<JsonElement> Run(string queue, params string[] args)
        {
            string[] settings = { $"--ServiceConfig:RootPath={this.Root}", $"--MessageBroker:QueueFolder={this.folder}", "--ServiceConfig:SystemUid=test" };
            using IHost host = ServiceProgram.CreateHost(DependencyFactory.Instance, settings.Concat(args).ToArray());
            string file = Path.Combine(this.folder, queue + ".jsonl");
            await host.StartAsync();
            // Polls up to 300 × 100 ms, about 30 s; the trailing newline shows the broker's append
            // has finished the line.
            for (int i = 0; i < 300 && !(File.Exists(file) && File.ReadAllText(file).EndsWith(Environment.NewLine)); i++)
            {
                await Task.Delay(100);
            }
            await host.StopAsync();
            // If the wait ran out, reading throws; Single also fails when more than one message
            // reached the queue before the stop.
            return JsonDocument.Parse(File.ReadLines(file).Single()).RootElement;
        }
    }
}
