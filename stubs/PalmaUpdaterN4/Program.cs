// STAND-IN for PalmaUpdaterN4.exe, the maker's updater, which cannot be had: it only records,
// in PalmaUpdaterN4.log beside itself, that it was started and when.
using System;
using System.IO;

namespace PalmaUpdaterN4
{
    static class Program
    {
        static void Main()
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PalmaUpdaterN4.log"), "Güncelleyici başlatıldı: " + DateTime.Now.ToString("s") + Environment.NewLine);
        }
    }
}
