// Stand-in for the ticket printer (not a printer driver): each printed ticket is written as a text
// file into the folder that the PRINTER_DIR setting names (default: "tickets" in the temp folder).
using System;
using System.IO;

namespace TicketPrinter
{
    public static class Printer
    {
        public static string Folder = Environment.GetEnvironmentVariable("PRINTER_DIR") ?? Path.Combine(Path.GetTempPath(), "tickets");
        static int count;

        // Writes one ticket; returns the file it went to.
        public static string Print(string name, string text)
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + (++count) + "-" + name + ".txt");
            File.WriteAllText(file, text);
            return file;
        }
    }
}
