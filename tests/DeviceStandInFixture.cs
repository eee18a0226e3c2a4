using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace ZenraVex.Tests
{
    /// <summary>
    /// Starts the device stand-in (stubs/DeviceStandIn) with mono once for all tests of the
    /// collection "DeviceStandIn", on the port base from env STANDIN_PORT_BASE (default 22345), and
    /// ends it afterwards. The port base is also set in this process, so the stand-ins loaded here
    /// (WinUsbNet, ...) reach the same ports; the program takes its Ethernet ports from BasicSettings.
    /// </summary>
    public class DeviceStandInFixture : IDisposable
    {
        private readonly Process m_process;

        public int PortBase { get; private set; }

        public DeviceStandInFixture()
        {
            string env = Environment.GetEnvironmentVariable("STANDIN_PORT_BASE");
            // not the program's default ports, so that only the settings bring the program to it
            PortBase = string.IsNullOrEmpty(env) ? 22345 : int.Parse(env);
            Environment.SetEnvironmentVariable("STANDIN_PORT_BASE", PortBase.ToString());

            // tests/bin/<Configuration>/net48 -> stubs/DeviceStandIn/bin/<Configuration>/net48
            DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string configuration = output.Parent.Name;
            DirectoryInfo root = output;
            while (!File.Exists(Path.Combine(root.FullName, "ZenraVex.sln")))
            {
                root = root.Parent;
            }
            string exe = Path.Combine(root.FullName, "stubs", "DeviceStandIn", "bin", configuration, "net48", "DeviceStandIn.exe");

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" --stdin");
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["STANDIN_PORT_BASE"] = PortBase.ToString();
            ManualResetEvent ready = new ManualResetEvent(false);
            m_process = new Process();
            m_process.StartInfo = start;
            m_process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null && e.Data.StartsWith("DeviceStandIn ready"))
                {
                    ready.Set();
                }
            };
            m_process.Start();
            m_process.BeginOutputReadLine();
            if (!ready.WaitOne(30000))
            {
                Dispose();
                throw new InvalidOperationException("device stand-in did not start: " + exe);
            }
        }

        public void Dispose()
        {
            try
            {
                m_process.StandardInput.Close();
                if (!m_process.WaitForExit(5000))
                {
                    m_process.Kill();
                }
            }
            catch (InvalidOperationException)
            {
                // already ended
            }
        }
    }

    [CollectionDefinition("DeviceStandIn")]
    public class DeviceStandInCollection : ICollectionFixture<DeviceStandInFixture>
    {
    }
}
