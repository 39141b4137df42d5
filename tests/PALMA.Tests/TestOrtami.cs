/*
 * Gives every class in the PALMA collection one shared setup: it is created before the first test
 * and disposed after the last. Each instance works in its own temporary folder with a data
 * subfolder and a cards subfolder. Tests read card files, service records and the SMS log from
 * those subfolders. The static helpers reach private fields by reflection, and they collect and
 * close the message boxes an action shows, so a modal box never stalls a test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TaltaFen.Tests
{
    // Starts the stand-in activation service on the port of App.config, with its own data and
    // virtual cards folders, and trusts its TLS certificate as the README does.
    public class TestOrtami : IDisposable
    {
        public const int Port = 18443;
        /// <summary>
        /// A new GUID per instance keeps runs from sharing folders, and Dispose deletes the whole
        /// tree.
        /// </summary>
        public readonly string Klasor = Path.Combine(Path.GetTempPath(), "palma-test-" + Guid.NewGuid().ToString("N"));
        public string VeriKlasoru { get { return Path.Combine(Klasor, "veri"); } }
        public string KartKlasoru { get { return Path.Combine(Klasor, "kartlar"); } }
        readonly Process servis;

        public TestOrtami()
        {
            // Set before any card is read, so every card access in the process goes to this
            // folder.
            Environment.SetEnvironmentVariable(SmartcardLibraryWrapper.SanalKart.KlasorDegiskeni, KartKlasoru);
            string kok = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder to the first ancestor that holds stubs. With no such
            // ancestor, GetDirectoryName finally returns null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(kok, "stubs")))
            {
                kok = Path.GetDirectoryName(kok);
            }
            string servisDll = Path.Combine(kok, "stubs", "PalmaWsStandIn", "bin", "Debug", "net10.0", "PalmaWsStandIn.dll");
            // Not waited on: the process keeps running until Dispose kills it.
            servis = Calistir("dotnet", "\"" + servisDll + "\" " + Port + " \"" + VeriKlasoru + "\"", false);
            // Polls every 100 ms for at most 600 tries, about one minute. If the port never opens,
            // the loop just ends and setup goes on.
            for (int i = 0; i < 600 && !PortAcikmi(); i++)
            {
                Thread.Sleep(100);
            }
            // Waits for cert-sync to exit, so the certificate is in place before any test
            // connects.
            Calistir("cert-sync", "--user \"" + Path.Combine(VeriKlasoru, "server.crt") + "\"", true);
        }

        static Process Calistir(string program, string argumanlar, bool bekle)
        {
            ProcessStartInfo bilgi = new ProcessStartInfo(program, argumanlar) { UseShellExecute = false, RedirectStandardOutput = true };
            Process p = Process.Start(bilgi);
            // Output is redirected and read asynchronously so the child can't block on a full
            // pipe, and the empty handler throws the lines away.
            p.OutputDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            if (bekle)
            {
                p.WaitForExit();
            }
            return p;
        }

        static bool PortAcikmi()
        {
            try
            {
                // A successful connect means the port is listening, and the client is closed at
                // once.
                using (TcpClient istemci = new TcpClient("localhost", Port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public string KartDosyasi(string kutuphane)
        {
            // Single throws unless exactly one card file uses the library.
            return Directory.GetFiles(KartKlasoru, "*.kart").Single(d => SmartcardLibraryWrapper.SanalKart.Oku(d).Kutuphane == kutuphane);
        }

        public string Kayit(string seriNo)
        {
            return File.ReadAllText(Path.Combine(VeriKlasoru, "kayitlar", seriNo + ".json"));
        }

        // The last code that the SMS log holds for the card with this serial.
        public string SmsKodu(string seriNo, string ne)
        {
            // For seriNo "12" and ne "X", a line "Kart 12 X: ab3" yields "ab3". Last throws when
            // no line matches.
            return File.ReadAllLines(Path.Combine(VeriKlasoru, "sms.log")).Select(s => Regex.Match(s, "Kart " + seriNo + " " + ne + ": (\\w+)"))
                .Where(m => m.Success).Last().Groups[1].Value;
        }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException if the process has already exited. That
                // case is ignored, so the folder is still deleted.
                servis.Kill();
                servis.WaitForExit();
            }
            catch (InvalidOperationException)
            {
            }
            Directory.Delete(Klasor, true);
        }

        // Runs the action and gives the texts of the message boxes it showed, closing each.
        public static List<string> Mesajlar(Action eylem)
        {
            List<string> mesajlar = new List<string>();
            // A Windows Forms timer ticks through the UI message loop, which keeps running inside
            // a modal box, so its handler can close a box that is blocking eylem.
            System.Windows.Forms.Timer zamanlayici = new System.Windows.Forms.Timer { Interval = 50 };
            zamanlayici.Tick += (s, e) =>
            {
                // Boxes are found by the type name MessageBoxForm, and their text comes from the
                // private field msgbox_text. ToList copies the forms first, because closing one
                // changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    mesajlar.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
            };
            zamanlayici.Start();
            try
            {
                eylem();
            }
            finally
            {
                zamanlayici.Stop();
                zamanlayici.Dispose();
            }
            return mesajlar;
        }

        public static T Alan<T>(object nesne, string ad)
        {
            // Finds public or non-public instance fields by name. GetField returns null for a
            // missing name, and GetValue then throws.
            return (T)nesne.GetType().GetField(ad, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(nesne);
        }

        public static List<string> Tikla(object form, string dugme)
        {
            // PerformClick runs the click handler synchronously, so the list holds every message
            // that the handler showed.
            return Mesajlar(() => Alan<Button>(form, dugme).PerformClick());
        }
    }

    /// <summary>
    /// Binds the collection name used by the test classes to this fixture. Tests in the same
    /// collection don't run in parallel.
    /// </summary>
    [CollectionDefinition("PALMA")]
    public class PalmaKoleksiyonu : ICollectionFixture<TestOrtami>
    {
    }
}
