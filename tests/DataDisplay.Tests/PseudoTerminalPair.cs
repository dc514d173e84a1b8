/*
 * Creates two linked pseudo-terminals by running socat, and exposes their link paths as ProgramEnd
 * and DeviceEnd. The constructor starts socat and polls until both links exist, and Dispose ends
 * the process. Tests open one path as the program's port and the other as the simulated
 * instrument's port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DataDisplay.Tests
{
    /// <summary>Two linked pseudo-terminals made by socat, ended by its process id.</summary>
    public sealed class PseudoTerminalPair : IDisposable
    {
        private readonly Process _socat;

        public PseudoTerminalPair()
        {
            // A fresh GUID-named directory keeps concurrent pairs from sharing link names.
            var dir = Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ProgramEnd = Path.Combine(dir, "A");
            DeviceEnd = Path.Combine(dir, "B");
            // The two pty addresses are raw with echo off, so bytes pass unchanged, and each is
            // symlinked to its path.
            _socat = Process.Start(new ProcessStartInfo("socat",
                "-d -d pty,raw,echo=0,link=" + ProgramEnd + " pty,raw,echo=0,link=" + DeviceEnd)
                {
                    UseShellExecute = false, RedirectStandardError = true
                });
            // The extra diagnostics from -d -d go to stderr, and reading them asynchronously keeps
            // a full pipe from blocking socat.
            _socat.BeginErrorReadLine();
            var deadline = DateTime.Now.AddSeconds(10);
            // The loop stops after 10 seconds even if the links never appeared, and the
            // constructor then returns normally.
            while (!(File.Exists(ProgramEnd) && File.Exists(DeviceEnd)) && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }
        }

        public string ProgramEnd { get; private set; }

        public string DeviceEnd { get; private set; }

        public void Dispose()
        {
            // The external kill command with no signal option sends SIGTERM; socat then gets up to
            // 5 seconds to exit.
            Process.Start("kill", _socat.Id.ToString()).WaitForExit();
            _socat.WaitForExit(5000);
        }
    }
}
