using System;
using System.IO;
using System.Threading;
using CommonTools;
using Cyleno.Common;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// The process-wide log (CommonTools.LogFile) and the service's log (Cyleno.Common.Log over a
    /// FileStorage). Lines are checked by their own markers, since other tests may log meanwhile.
    /// </summary>
    public class LogFileTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cyleno-log-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Other tests go on logging: the log leaves the folder before it is deleted.
            LogFile.NewLog(Path.Combine(Path.GetTempPath(), "cyleno-tests.log"), false);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void CallShapesWriteTheirLinesAndSkipTooDetailedOnes()
        {
            string path = Path.Combine(_dir, "shapes.log");
            LogFile.NewLog(path);

            LogFile.AppendToLog(1, "int {0} {{x}}", "A1");
            LogFile.AppendToLog("plain {B1}");
            LogFile.AppendToLog("fmt {0}", "C1");
            LogFile.AppendToLog("D1 failed", LogFile.Severity.Error);
            LogFile.AppendToLog(LogFile.Severity.Warning, "E1 {0}", 5);
            LogFile.AppendToLog(LogFile.Severity.Informational, "F1");
            LogFile.AppendToLog(CommonTools.LogOptions.ShowTimestamps, "G1 {0}", "soap");
            LogFile.AppendToLog(LogLevel.D1, "H1");
            LogFile.AppendToLog(CommonTools.TraceLevel.INFO, "I1");
            LogFile.AppendToLog((int)LogFile.levelenum.Normal, "J1");
            LogFile.AppendToLog(4, LogFile.Severity.Warning, "L1 {0}", 7);
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG + 2, "K1 too detailed");

            Assert.Equal(Path.GetFullPath(path), LogFile.Info.FullName);
            string text = File.ReadAllText(path);
            Assert.Contains("> int A1 {x}", text);
            Assert.Contains("> plain {B1}", text);
            Assert.Contains("> fmt C1", text);
            Assert.Contains("> Error: D1 failed", text);
            Assert.Contains("> Warning: E1 5", text);
            foreach (string marker in new[] { "> F1", "> G1 soap", "> H1", "> I1", "> J1" })
            {
                Assert.Contains(marker, text);
            }
            Assert.Contains("> Warning: L1 7", text);
            Assert.DoesNotContain("K1", text);
        }

        [Fact]
        public void NewLogShiftsGenerationsAndKeepsMaxLogCount()
        {
            string path = Path.Combine(_dir, "job.log");
            Directory.CreateDirectory(_dir);
            File.WriteAllText(path, "g0");
            for (int i = 1; i <= 13; i++)
            {
                File.WriteAllText(Path.Combine(_dir, "job_" + i + ".log"), "g" + i);
            }
            File.WriteAllText(Path.Combine(_dir, "jobless.log"), "other");

            LogFile.NewLog(path);
            LogFile.AppendToLog(1, "new session");

            // MaxLogCount 13: the new file plus _1.._12.
            Assert.Equal("g0", File.ReadAllText(Path.Combine(_dir, "job_1.log")));
            Assert.Equal("g11", File.ReadAllText(Path.Combine(_dir, "job_12.log")));
            Assert.False(File.Exists(Path.Combine(_dir, "job_13.log")));
            Assert.Equal("other", File.ReadAllText(Path.Combine(_dir, "jobless.log")));
            Assert.Contains("new session", File.ReadAllText(path));
        }

        [Fact]
        public void LogRotatesWhenItOutgrowsMaxLogSize()
        {
            string path = Path.Combine(_dir, "big.log");
            LogFile.NewLog(path);
            string kb = new string('x', 1024);
            for (int i = 0; i <= SOptions.Instance.MaxLogSize; i++)
            {
                LogFile.AppendToLog(1, kb);
            }
            LogFile.AppendToLog(1, "after rotation");

            Assert.True(new FileInfo(Path.Combine(_dir, "big_1.log")).Length > SOptions.Instance.MaxLogSize * 1024L);
            Assert.Contains("after rotation", File.ReadAllText(path));
            Assert.True(new FileInfo(path).Length < SOptions.Instance.MaxLogSize * 1024L / 2);
        }

        [Fact]
        public void ServiceLogTakesLinesFromThreadsAndLogFileAndShifts()
        {
            string path = Path.Combine(_dir, "ValdeVio.log");
            Log.NewLog(new FileStorage(path));
            Log.MakeSynchronized();
            Log.Options.TryToSetLogLevel(SOptions.Instance.Logginglevel);
            Log.AddDeclaration();

            Thread[] threads = new Thread[4];
            for (int t = 0; t < threads.Length; t++)
            {
                int id = t;
                threads[t] = new Thread(() =>
                {
                    for (int i = 0; i < 50; i++)
                    {
                        Log.FormatMessage("worker {0} line {1}", id, i);
                        LogFile.AppendToLog(1, "logfile {0} line {1}", id, i);
                    }
                });
                threads[t].Start();
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
            Log.Exception(new CommonException(new IOException("disk gone"), "Job {0} failed", "J"));

            string text = File.ReadAllText(path);
            Assert.Contains("worker 3 line 49", text);
            Assert.Contains("logfile 0 line 49", text);
            Assert.Contains("Job J failed", text);
            Assert.Contains("disk gone", text);

            Log.Storage.Shift(2);
            Assert.Contains("worker 3 line 49", File.ReadAllText(Path.Combine(_dir, "ValdeVio_1.log")));
            Assert.DoesNotContain("worker 3 line 49", File.ReadAllText(path));
        }
    }
}
