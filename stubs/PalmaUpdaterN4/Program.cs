// STAND-IN for PalmaUpdaterN4.exe, the maker's updater, which cannot be had: it only records,
// in PalmaUpdaterN4.log beside itself, that it was started and when. PALMA starts it by a path
// with a backslash, which Mono (MONO_IOMAP=all) finds but keeps in the assembly's location.
using System;
using System.IO;

namespace PalmaUpdaterN4
{
    static class Program
    {
        static void Main()
        {
            string klasor = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
            File.AppendAllText(Path.Combine(klasor, "PalmaUpdaterN4.log"), "Güncelleyici başlatıldı: " + DateTime.Now.ToString("s") + Environment.NewLine);
        }
    }
}
