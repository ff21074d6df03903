// Stand-in for the Windows service control manager, which Linux does not have (Mono's ServiceBase.Run
// only prints "Use mono-service ..." without a service host). Like the control manager it loads the
// service program, runs its Main, and when Main hands its services to ServiceBase.Run it calls each
// service's OnStart; on SIGTERM, SIGINT or when the stop file appears it calls their OnStop, and Run
// returns to the program's Main.
//
// Usage: mono ServiceHost.exe [service program, default CylenoBackup.exe next to this host] [stop file]
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using Mono.Unix;
using Mono.Unix.Native;

namespace ServiceHost
{
    static class Program
    {
        static string s_stopFile;

        static int Main(string[] args)
        {
            string hostDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string program = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(hostDir, "CylenoBackup.exe"));
            s_stopFile = args.Length > 1 ? Path.GetFullPath(args[1]) : null;

            // Mono's ServiceBase.Run hands the services to this callback when it is set (as mono-service does).
            FieldInfo runService = typeof(ServiceBase).GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic);
            if (runService == null)
            {
                Console.Error.WriteLine("This runtime's ServiceBase has no service host hook");
                return 1;
            }
            runService.SetValue(null, Delegate.CreateDelegate(runService.FieldType,
                typeof(Program).GetMethod("RunServices", BindingFlags.Static | BindingFlags.NonPublic)));

            Assembly assembly = Assembly.LoadFrom(program);
            Console.WriteLine("Service host: running {0}", program);
            MethodInfo main = assembly.EntryPoint;
            main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
            Console.WriteLine("Service host: {0} has exited", Path.GetFileName(program));
            return 0;
        }

        static void RunServices(ServiceBase[] services)
        {
            // Set up before the start, so a signal during it is not lost.
            UnixSignal[] signals = { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT) };

            MethodInfo onStart = typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo onStop = typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (ServiceBase service in services)
            {
                Console.WriteLine("Service host: starting service {0}", service.ServiceName);
                onStart.Invoke(service, new object[] { new string[0] });
                Console.WriteLine("Service host: service {0} started", service.ServiceName);
            }

            int signal;
            do
            {
                signal = UnixSignal.WaitAny(signals, 1000);
            } while ((signal < 0 || signal >= signals.Length) && (s_stopFile == null || !File.Exists(s_stopFile)));
            Console.WriteLine("Service host: {0}, stopping", signal >= 0 && signal < signals.Length ? signals[signal].Signum.ToString() : "stop file found");

            for (int i = services.Length - 1; i >= 0; i--)
            {
                if (services[i].CanStop)
                {
                    onStop.Invoke(services[i], null);
                    Console.WriteLine("Service host: service {0} stopped", services[i].ServiceName);
                }
            }
        }
    }
}
