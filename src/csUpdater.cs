/*
 * Checks the running version against a web service and, on request, hands over to a separate
 * updater program. surumGuncelmi builds the service client from the binding and endpoint held by
 * the shared csKontrollerSinifi and compares the returned string with its surumNo. When the check
 * cannot run, it logs the error next to the executable, warns the user and still reports the
 * version as current. surumGuncelle starts the updater executable from the startup folder and then
 * kills the processes named PALMA.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace TaltaFen
{
    //Bu sinif sürüm kontrolleri icin yazıldı
    public class csUpdater
    {
        private csKontrollerSinifi kontrollerSinObj;


        public csUpdater(csKontrollerSinifi kontrollerSinNes)
        {
            kontrollerSinObj = kontrollerSinNes;
        }
        public bool surumGuncelmi()
        {
          
            try
            {
                PALMAWS.SertifikaAktivasyonClient ws = new PALMAWS.SertifikaAktivasyonClient(kontrollerSinObj.bindingAktivBlok,
                    kontrollerSinObj.endPointAktivBlok);

                String surum = ws.guncelPalmaVersiyonuAl().strVal;
                // An exact, case-sensitive string comparison, so any difference in format (for
                // example "1.0" against "1.0.0") counts as out of date.
                if (surum == kontrollerSinObj.surumNo)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                try
                {
                    // AppendText creates the log file if it does not exist. Any failure while
                    // logging is swallowed, so the warning below is still shown.
                    using (StreamWriter str = System.IO.File.AppendText(Path.GetDirectoryName(Application.ExecutablePath) + @"\PalmaLogs.txt"))
                    {

                        str.WriteLine("Tarih : " + DateTime.Now);
                        str.WriteLine("HATA");
                        str.WriteLine(ex.Message);
                        str.WriteLine("INNER");
                        str.WriteLine(ex.InnerException != null ? ex.InnerException.Message : "");

                    }
                }
                catch (Exception)
                {

                
                }
                                
                MessageBox.Show("Sürüm kontrolü yapılamamıştır. İnternet bağlantınızı veya proxy ayarlarınızı kontrol ediniz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning true when the check fails lets the program go on as if it were up to
                // date instead of starting an update.
                return true;
            }

        }


        //Prosesi baslatıp güncelleme islemini yapacak exeyi başlatıyor ve palma csını öldürüyor
        public void surumGuncelle()
        {
            try
            {
                String yol = Application.StartupPath + "\\PalmaUpdaterN4.exe";
                // The updater is started before the kill loop. That loop can end this process as
                // well when its name is PALMA, and nothing after it would then run.
                Process.Start(yol);

                foreach (Process p in Process.GetProcesses())
                {
                    if (p.ProcessName == "PALMA")
                    {
                        p.Kill();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
