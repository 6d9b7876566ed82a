using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// The version check at start, through CheckSoftwareVersion.DetermineSoftwareVersion,
    /// with the web proxy pointing at a listener of the test's own on 127.0.0.1.
    /// </summary>
    public class VersionCheckTests : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly IWebProxy savedProxy = WebRequest.DefaultWebProxy;

        public VersionCheckTests()
        {
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            listener.Stop();
            WebRequest.DefaultWebProxy = savedProxy;
        }

        /// <summary>
        /// Answers every request, whatever address it names, with the given version file.
        /// </summary>
        void Publish(string versionFile)
        {
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                            while (reader.ReadLine().Length > 0) { }
                            byte[] body = Encoding.ASCII.GetBytes(versionFile);
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
                                                                  + body.Length + "\r\nConnection: close\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                    // the listener was stopped
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs the check on a UI thread, answers its one message box with the button named, and
        /// returns the box's text and whether the check asks to exit.
        /// </summary>
        static Tuple<string, bool> Check(string button)
        {
            CheckSoftwareVersion check = new CheckSoftwareVersion();
            Thread ui = FormDriver.StartUiThread(check.DetermineSoftwareVersion);
            Form box = FormDriver.WaitForDialog(TimeSpan.FromSeconds(60));
            Assert.NotNull(box);
            string text = FormDriver.Text(box);
            FormDriver.Click(box, button);
            Assert.True(ui.Join(30000), "The check did not end after its message box.");
            return Tuple.Create(text, check.ExitProgram);
        }

        /// <summary>
        /// {0}.{1} is the build's version; {2}.{3} is an older major version with a higher minor.
        /// </summary>
        [Theory]
        [InlineData("{0}.{1} 12/10")]
        [InlineData("{0}.{1} (12/10)")]
        [InlineData("{2}.{3} 12/10")]
        public void PublishedVersionNoNewerThanTheBuildsIsUpToDate(string published)
        {
            Version build = typeof(CheckSoftwareVersion).Assembly.GetName().Version;
            Publish("Some other product 9.9 01/20\r\nClear TaxPayer Data Version "
                    + string.Format(published, build.Major, build.Minor, build.Major - 1, build.Minor + 5) + "\r\n");

            Tuple<string, bool> answer = Check("OK");

            Assert.Contains("Application is currently up to date", answer.Item1);
            Assert.Contains("Software version is " + build.Major + "." + build.Minor, answer.Item1);
            Assert.False(answer.Item2);
        }

        [Fact]
        public void NoAnswerFromTheServerAsksWhetherToExit()
        {
            listener.Stop();

            Tuple<string, bool> answer = Check("Yes");

            Assert.Contains("Internet connection is not available", answer.Item1);
            Assert.True(answer.Item2);
        }
    }
}
