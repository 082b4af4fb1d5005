/*
 * Tests expect a Record, built with no arguments, to take its angle files, snapshot times and
 * score times from appSettings. Each test writes its time files and a config file into a temporary
 * folder. ReadRecord then loads that config into a fresh AppDomain, where RecordReader builds the
 * Record and flattens it to strings, so the assertions compare string arrays.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CalsaVia.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// xUnit creates a class instance per test, so each test gets its own randomly named
        /// folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void Record_IsBuiltFromTheSettings()
        {
            var snapshots = this.WriteFile("snapshots.txt", "00:01:20", "00:02:05");
            var scores = this.WriteFile("scores.txt", "00:00:30", "00:03:00");

            // The Setting fragments are concatenated as they are inside the appSettings element.
            var record = ReadRecord(Setting("VideoAngle1", "a.mp4") + Setting("VideoAngle2", "b.mp4") + Setting("SnapshotsPath", snapshots) + Setting("ScoresPath", scores));

            // Each file is shown as its key's Nom and value, so the expectation ties VideoAngle1
            // to "Angle A".
            Assert.Equal(new[] { "Angle A=a.mp4", "Angle B=b.mp4", "snapshot 00:01:20", "snapshot 00:02:05", "score 00:00:30", "score 00:03:00" }, record);
        }

        [Theory]
        [InlineData("b.mp4", new[] { "Angle B=b.mp4" })]
        [InlineData("", new string[0])]
        public void Files_HoldOnlyTheAnglesThatAreSet(string angleB, string[] expected)
        {
            // A whitespace-only VideoAngle1 and an empty VideoAngle2 are expected to add no entry.
            Assert.Equal(expected, ReadRecord(Setting("VideoAngle1", " ") + Setting("VideoAngle2", angleB)));
        }

        [Fact]
        public void TimeFiles_SkipWhatIsNoTimeAndKeepATimeOnce()
        {
            // "0.00:01:20.000" is the same span as "00:01:20", so only one snapshot is expected.
            var snapshots = this.WriteFile("snapshots.txt", "00:01:20", "0.00:01:20.000");
            // The blank and "goal" lines are expected to be dropped, and the second 00:00:30 to be
            // ignored.
            var scores = this.WriteFile("scores.txt", "00:00:30", "", "goal", "00:00:30", "00:01:00");

            var record = ReadRecord(Setting("SnapshotsPath", snapshots) + Setting("ScoresPath", scores));

            Assert.Equal(new[] { "snapshot 00:01:20", "score 00:00:30", "score 00:01:00" }, record);
        }

        [Fact]
        public void TimeFiles_GiveEmptyListsWhenMissing()
        {
            var missing = Path.Combine(this.folder, "missing.txt");

            Assert.Empty(ReadRecord(Setting("SnapshotsPath", missing) + Setting("ScoresPath", missing)));
        }

        private string WriteFile(string name, params string[] lines)
        {
            var path = Path.Combine(this.folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Setting(string key, string value)
        {
            // Escape replaces &, <, >, quotes and apostrophes with entities, so a value such as a
            // path cannot break the XML.
            return $"<add key=\"{key}\" value=\"{System.Security.SecurityElement.Escape(value)}\" />";
        }

        /// <summary>
        /// The settings are read once per AppDomain under Mono, so each record is built in a domain
        /// of its own whose config file holds the given appSettings.
        /// </summary>
        private string[] ReadRecord(string settings)
        {
            var config = Path.Combine(this.folder, "test.config");
            File.WriteAllText(config, $"<configuration><appSettings>{settings}</appSettings></configuration>");
            // The shared ApplicationBase lets the new domain load this assembly to create
            // RecordReader.
            var domain = AppDomain.CreateDomain("record", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                return ((RecordReader)domain.CreateInstanceAndUnwrap(typeof(RecordReader).Assembly.FullName, typeof(RecordReader).FullName)).Read();
            }
            finally
            {
                // Unloading in finally discards the domain and its cached settings even when Read
                // throws.
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>
    /// Builds a Record in the domain it is created in and describes it: its files, then its
    /// snapshot times, then its score times.
    /// </summary>
    public class RecordReader : MarshalByRefObject
    {
        public string[] Read()
        {
            var record = new BusinessEntities.Record();
            // The order is files, then snapshots, then scores, which is the order the expected
            // arrays follow.
            return record.Files.Select(file => $"{file.Key.Nom}={file.Value}")
                .Concat(record.Snapshots.Ticks.Select(time => $"snapshot {time}"))
                .Concat(record.Scores.ScoreByTicks.Keys.Select(time => $"score {time}"))
                .ToArray();
        }
    }
}
