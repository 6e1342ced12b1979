/*
 * Launches Codify/Codify.exe under the application's base directory, printing that path first and
 * writing any exception to the console rather than letting it escape.
 */
using System;

namespace CodifyStarter
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("Starting Codify.");
                System.Console.WriteLine("file: {0}", AppDomain.CurrentDomain.BaseDirectory + "Codify/Codify.exe");
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Codify/Codify.exe");
            }
            catch (Exception e)
            {
                // Main returns normally either way, so the exit code doesn't show a failed launch.
                Console.WriteLine(e.ToString());
            }
        }
    }
}
