using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using CommonTools;
using Microsoft.CSharp;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// MachineMutex must hold across processes: the service sees a job as running only through the
    /// mutex the job's process holds (CJobStarter.IsRunning). A small helper program, compiled
    /// here, holds it in a second process.
    /// </summary>
    public class MachineMutexTests
    {
        private const string Holder = @"
using System;
class Holder
{
    static void Main(string[] args)
    {
        using (new CommonTools.MachineMutex(args[0], args[1]))
        {
            Console.WriteLine(""held"");
            Console.ReadLine();
        }
    }
}";

        [Fact]
        public void MutexHeldByAnotherProcessIsSeenHereUntilReleased()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cyleno-mutex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string lib = typeof(MachineMutex).Assembly.Location;
            File.Copy(lib, Path.Combine(dir, Path.GetFileName(lib)));
            string exe = Path.Combine(dir, "Holder.exe");
            CompilerParameters parameters = new CompilerParameters(new[] { lib }, exe) { GenerateExecutable = true };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, Holder);
            Assert.Empty(results.Errors);

            string name = Guid.NewGuid().ToString();
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo start = new ProcessStartInfo(mono ? "mono" : exe,
                (mono ? "\"" + exe + "\" " : "") + "vmjob " + name)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process holder = Process.Start(start))
            {
                try
                {
                    Assert.Equal("held", holder.StandardOutput.ReadLine());

                    Assert.True(MachineMutex.IsMutexExist("vmjob", name));
                    Assert.False(MachineMutex.IsMutexExist("vmbackup", name));
                    Assert.Throws<MachineMutexExistException>(() => new MachineMutex("vmjob", name));
                    Assert.Throws<MachineMutexExistException>(() => new MachineMutex("vmjob", name, true, 1));
                }
                finally
                {
                    holder.StandardInput.WriteLine();
                    holder.WaitForExit(10000);
                }
            }

            Assert.False(MachineMutex.IsMutexExist("vmjob", name));
            using (new MachineMutex("vmjob", name))
            {
                // Held in this process: seen, and not taken twice.
                Assert.True(MachineMutex.IsMutexExist("vmjob", name));
                Assert.Throws<MachineMutexExistException>(() => new MachineMutex("vmjob", name));
                Assert.True(MachineMutex.IsMutexExist("vmjob", name));
            }
            Assert.False(MachineMutex.IsMutexExist("vmjob", name));
            Directory.Delete(dir, true);
        }
    }
}
