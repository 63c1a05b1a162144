/*
 * Installer custom action that writes a machine-wide Run registry entry so the program starts with
 * -silent at every user logon. Errors are written to a log file instead of being thrown.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Win32;
using System;

namespace DirectConnectVirtualCustomAction
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        public Installer()
        {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver)
        {
            var logger = new Logger(@"C:\DirectConnectVirtual_Install.log");
            try
            {
                // OpenSubKey(..., true) asks for write access. If the key is missing, key is null
                // and SetValue throws, which the catch logs.
                using (var key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                    key.SetValue("DirectConnectVirtual", @"C:\Tallarix\DirectConnectVirtual.exe -silent", RegistryValueKind.String);
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so installation continues even when the Run entry was not
                // written.
                logger.Log(e.ToString());
            }
        }
    }
}
