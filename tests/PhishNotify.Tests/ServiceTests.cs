using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Stubs;
using Xunit;

// One service address serves the whole run, and one test stops its service.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhishNotify.Tests
{
    /// <summary>
    /// Runs each test against a stand-in service of its own, on the one address that
    /// PHISHNOTIFY_API_URL gives the add-in, with no synchronization context (shared/NOTES.md).
    /// </summary>
    public abstract class ServiceTests : IDisposable
    {
        private static readonly string Url = PointAddInAtFreePort();
        protected readonly string Reports = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        protected readonly ReportingServer Service;

        protected ServiceTests()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(null);
            Service = new ReportingServer(Url, Reports);
            Service.Start();
        }

        public void Dispose()
        {
            Service.Stop();
            Directory.Delete(Reports, true);
        }

        /// <summary>
        /// Also sets up HttpListener's request URI builder now: once AngleSharp has registered the
        /// code pages encoding provider, that set-up fails under Mono and the service never
        /// answers. Every test class that parses HTML therefore derives from this one.
        /// </summary>
        private static string PointAddInAtFreePort()
        {
            RuntimeHelpers.RunClassConstructor(typeof(HttpListener).Assembly.GetType("System.Net.HttpListenerRequestUriBuilder").TypeHandle);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Environment.SetEnvironmentVariable("PHISHNOTIFY_API_URL", url);
            return url;
        }

        /// <summary>
        /// The fields of each report of that kind (report or simulation) that the service keeps.
        /// </summary>
        protected List<Dictionary<string, string>> Kept(string kind)
        {
            return Directory.GetFiles(Reports, kind + "-*.json")
                .Select(f => JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(f)))
                .ToList();
        }

        /// <summary>
        /// Closes every message box that opens until disposed, and counts them; each is counted on
        /// its own thread as it closes, before the code that showed it goes on.
        /// </summary>
        protected sealed class Boxes : IDisposable
        {
            private readonly HashSet<Form> _closing = new HashSet<Form>();
            private readonly Thread _closer;
            private volatile bool _done;
            private int _count;

            public Boxes()
            {
                _closer = new Thread(() =>
                {
                    while (!_done)
                    {
                        foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                        {
                            try
                            {
                                if (!_closing.Contains(form))
                                    form.BeginInvoke(new Action(() =>
                                    {
                                        form.Close();
                                        Interlocked.Increment(ref _count);
                                    }));
                                _closing.Add(form);
                            }
                            catch (InvalidOperationException) { }
                        }
                        Thread.Sleep(50);
                    }
                }) { IsBackground = true };
                _closer.Start();
            }

            public int Count
            {
                get { return Volatile.Read(ref _count); }
            }

            /// <summary>
            /// Waits for the closer to stop, so that it takes no box of the next test.
            /// </summary>
            public void Dispose()
            {
                _done = true;
                _closer.Join();
            }
        }
    }
}
