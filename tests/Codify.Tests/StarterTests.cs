/*
 * Runs CodifyStarter's private static Main through reflection while capturing console output. It
 * checks the first three lines printed when the Codify executable cannot be started.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Codify.Tests
{
    public class StarterTests
    {
        [Fact]
        public void MainPrintsThePathAndTheErrorWhenCodifyIsMissing()
        {
            // The test folder holds no Codify/Codify.exe, so starting it fails.
            var main = Assembly.Load("CodifyStarter").GetType("CodifyStarter.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var output = new StringWriter();
            // Keeps the real writer so the finally block can restore it even if Main throws.
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                main.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetOut(console);
            }

            string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Starting Codify.", lines[0]);
            // The expected path is the base directory plus "Codify/Codify.exe", with a forward
            // slash.
            Assert.Equal("file: " + AppDomain.CurrentDomain.BaseDirectory + "Codify/Codify.exe", lines[1]);
            Assert.StartsWith("System.ComponentModel.Win32Exception", lines[2]);
        }
    }
}
