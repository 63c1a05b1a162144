/*
 * Exercises Installer and Logger under xUnit against a temporary Mono registry set once by the
 * static constructor. Both registry tests share the Run key and fixed log file, so each first
 * forces the key into the state it needs.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace DirectConnectVirtualCustomAction
{
    public class InstallerTests
    {
        private const string RunKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string LogPath = @"C:\DirectConnectVirtual_Install.log";

        static InstallerTests()
        {
            // Mono reads this at the first registry access: the tests get a registry of their own.
            var registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // A fresh GUID folder per run means no registry values carry over between runs.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        [Fact]
        public void InstallAddsTheRunValue()
        {
            Registry.LocalMachine.CreateSubKey(RunKey).Close();
            new Installer().Install(new Hashtable());
            using (var key = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                Assert.Equal(@"C:\Tallarix\DirectConnectVirtual.exe -silent", key.GetValue("DirectConnectVirtual"));
                Assert.Equal(RegistryValueKind.String, key.GetValueKind("DirectConnectVirtual"));
            }
        }

        [Fact]
        public void InstallWithoutRunKeyLogsAndDoesNotThrow()
        {
            // Passing false avoids an error when the key is already absent.
            Registry.LocalMachine.DeleteSubKeyTree(RunKey, false);
            File.Delete(LogPath);
            new Installer().Install(new Hashtable());
            // Install is expected to catch the failure and log it rather than throw.
            Assert.Contains("NullReferenceException", File.ReadAllText(LogPath));
        }

        [Fact]
        public void LoggerAppendsTimestampedLinesAndSwallowsErrors()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var logger = new Logger(path);
            logger.Log("one");
            logger.Log("two");
            var lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(": two", lines[1]);
            // Cutting the ': one' suffix leaves only the timestamp prefix to parse.
            Assert.True(DateTime.TryParse(lines[0].Substring(0, lines[0].Length - ": one".Length), out _));
            // The folder does not exist, so the write fails; the test passes only if Log swallows
            // that.
            new Logger(Path.Combine(path, "missing", "x.log")).Log("lost");
        }
    }
}
