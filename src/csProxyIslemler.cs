/*
 * Keeps a proxy preference in ProxySet.txt under the roaming AppData folder and reads the system
 * proxy from the current user's Internet Settings registry key. The file has at most three lines:
 * the chosen radio button name, then "host:port", then "user:password". Each method reopens the
 * file and rereads it from the top. Results are also left in the shared reader, writer and string
 * fields, which persist between calls. ProxyDosyasiOlustur should run first, because
 * KayitliProxyPortVer, KayitliKullaniciAdiSifreVer and ProxyTercihYaz open the file without
 * checking that it exists and throw if it is missing.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TaltaFen
{
    class csProxyIslemler
    {
        private String dosyaYolu = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Palma";
        private String textDosyasiYolu = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Palma\ProxySet.txt";
        
        /// <summary>
        /// Opened writable once, at construction. If the key were absent OpenSubKey would return
        /// null, and every later GetValue call would throw.
        /// </summary>
        private Microsoft.Win32.RegistryKey regNesne = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);

        /// <summary>
        /// These fields are reused by every method and keep their last values between calls, so one
        /// instance should not be used from two threads at once.
        /// </summary>
        private StreamWriter sYaz;
        private StreamReader sOku;
        private String secim;
        private String proxyPort;
        private String kullaniciAdSifre;

        // AppData/Palma klasörü ve ProxySet.txt dosyası oluşturur.
        public void ProxyDosyasiOlustur()
        {
            try
            {
                if (!Directory.Exists(dosyaYolu))
                {
                    Directory.CreateDirectory(dosyaYolu);
                }
                if (!File.Exists(textDosyasiYolu))
                {
                    // File.Create returns an open FileStream. Closing it at once releases the
                    // handle, so the methods that open the file later do not fail with a sharing
                    // error.
                    File.Create(textDosyasiYolu).Close();
                }
            }
            catch (Exception ex)
            {

                // Failures are only shown to the user and are not rethrown, so the caller
                // continues even if the folder or file could not be created.
                MessageBox.Show(ex.Message);
            }


        }

        // Proxy tercihini ProxySet.txt dosyasından okuyup geri döndürür.
        public string ProxyTercihiniOkuTut()
        {
            if (File.Exists(textDosyasiYolu))
            {
                sOku = File.OpenText(textDosyasiYolu);
                secim = sOku.ReadLine();
                sOku.Close();
                // ReadLine returns null only for an empty file. In that case the default choice is
                // written out, so the next read finds a first line.
                if (secim != null)
                {
                    return secim;
                }
                else
                {
                    sYaz = new StreamWriter(textDosyasiYolu);
                    sYaz.WriteLine("rdbtn_ProxyYok");
                    sYaz.Close();
                    return "rdbtn_ProxyYok";
                }
            }
            else
            {
                // A missing file yields the default choice without creating the file.
                return "rdbtn_ProxyYok";
            }
        }

        //Sistemde kayıtlı proxy i alır
        public String SistemProxyOkuTut()
        {
            
            if (regNesne.GetValue("ProxyServer") != null)
            {
                
                proxyPort = regNesne.GetValue("ProxyServer").ToString();
                return proxyPort;
            }
            else
            {
                MessageBox.Show("Sisteminizde kayitlı proxy bulunmamaktadır", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return "";
            }
            
        }

        //Sistemde kayıtlı proxy adı ve portunu texbox a yazar.
        public void SistemProxyOku(TextBox txt_Proxy, TextBox txt_Port)
        {
            if (regNesne.GetValue("ProxyServer") != null)
            {
            
                // Portsuz bir değerde port boş kalır.
                int son = regNesne.GetValue("ProxyServer").ToString().LastIndexOf(':');
                // For example, "host:8080" gives son = 4, so the port is "8080" and the proxy is
                // "host". A value with no colon gives son = -1, so the whole value becomes the
                // proxy.
                String port = son < 0 ? "" : regNesne.GetValue("ProxyServer").ToString().Substring(son + 1);
                String proxy = son < 0 ? regNesne.GetValue("ProxyServer").ToString() : regNesne.GetValue("ProxyServer").ToString().Remove(son);
                txt_Proxy.Text = proxy;
                txt_Port.Text = port;
            }

        }

        //Proxy port u döndürür.
        public String KayitliProxyPortVer()
        {

            // Skips the choice line and returns the second line as "host:port", unsplit. It
            // returns null if the file has fewer than two lines.
            sOku = File.OpenText(textDosyasiYolu);
            secim = sOku.ReadLine();
            proxyPort = sOku.ReadLine();
            sOku.Close();
            return proxyPort;


        }

        //Kullanıcı adı ve şifreyi döndürür.
        public String KayitliKullaniciAdiSifreVer()
        {

            // Returns the third line still joined as "user:password", or null when there is no
            // third line.
            sOku = File.OpenText(textDosyasiYolu);
            secim = sOku.ReadLine();
            proxyPort = sOku.ReadLine();
            kullaniciAdSifre = sOku.ReadLine();
            sOku.Close();
            return kullaniciAdSifre;


        }

        //ProxySet.txt dosyasından proxy adres ve port bilgilerini alıp texboxlara yazar
        public void KayitliProxyOku(TextBox txt_Proxy, TextBox txt_Port,TextBox txt_KullaniciAdi,TextBox txt_Sifre)
        {
            if (File.Exists(textDosyasiYolu))
            {
                sOku = File.OpenText(textDosyasiYolu);
                secim = sOku.ReadLine();
                if (!String.IsNullOrEmpty(secim))
                {
                    secim = secim.Trim();
                }
                proxyPort = sOku.ReadLine();
                if (!String.IsNullOrEmpty(proxyPort))
                {
                    proxyPort = proxyPort.Trim();
                }

                kullaniciAdSifre = sOku.ReadLine();

                // A line of only whitespace is kept as read and is not trimmed.
                if (!String.IsNullOrWhiteSpace(kullaniciAdSifre))
                { 
                    if ((!String.Equals(kullaniciAdSifre, String.Empty)) && (!kullaniciAdSifre.Equals(":")))
                    {

                        kullaniciAdSifre = kullaniciAdSifre.Trim();
                    }
                }
                
                if (!String.IsNullOrEmpty(proxyPort))
                {
                    // The split uses the last colon, so "host:3128" fills the boxes with "host"
                    // and "3128".
                    int son = proxyPort.LastIndexOf(':');
                    String proxy = proxyPort.Remove(son);
                    String port = proxyPort.Substring(son + 1);
                    txt_Proxy.Text = proxy;
                    txt_Port.Text = port;


                    //ProxySet.txt dosyasından kullanıcı adı ve şifre bilgilerini alıp textboxlara yazar
                    if (kullaniciAdSifre != null)
                    {
                        int sonha = kullaniciAdSifre.LastIndexOf(':');
                        String kullaniciadi = kullaniciAdSifre.Remove(sonha);
                        String sifre = kullaniciAdSifre.Substring(sonha + 1);
                        txt_KullaniciAdi.Text = kullaniciadi;
                        txt_Sifre.Text = sifre;


                    }
                }

                sOku.Close();
            }



        }


        //Proxy tercihini ProxySet.txt dosyasına yazar.
        public void ProxyTercihYaz(RadioButton rdbtn)
        {
            String[] SettingsDosya;
            // The whole file is read before the writer is created, because new StreamWriter
            // truncates the file. Reading afterwards would find it empty.
            SettingsDosya = File.ReadAllLines(textDosyasiYolu, Encoding.UTF8);

            sYaz = new StreamWriter(textDosyasiYolu);
            if (SettingsDosya.Length == 0)
            {
                sYaz.WriteLine(rdbtn.Name);
            }
            else
            {
                // Only these three names replace the first line. A button with any other name
                // leaves the stored choice as it was.
                switch (rdbtn.Name)
                {

                    case "rdbtn_ProxyYok":
                        SettingsDosya[0] = "rdbtn_ProxyYok";

                        break;

                    case "rdbtn_SistemProxy":
                        SettingsDosya[0] = "rdbtn_SistemProxy";

                        break;

                    case "rdbtn_KayitliProxy":
                        SettingsDosya[0] = "rdbtn_KayitliProxy";

                        break;

                }
                for (int i = 0; i < SettingsDosya.Length; i++)
                {
                    sYaz.WriteLine(SettingsDosya[i]);
                }
               
            }
            sYaz.Close();
        }

        //Kaydetmek istenilen proxy bilgilerini ProxySet.txt dosyasına yazar.
        public void KayitliProxyiDosyayaYaz(String txt_Proxy, String txt_Port, String txt_KullaniciAdi, String txt_Sifre, String rdbtn)
        {
            // Does nothing if the file is missing. Otherwise it rewrites the whole file, writing
            // the proxy line only when both host and port are non-empty, and the credentials line
            // only after a proxy line and when both user name and password are non-empty.
            if (File.Exists(textDosyasiYolu))
            {
                sYaz = new StreamWriter(textDosyasiYolu);
                sYaz.WriteLine(rdbtn);
                if (txt_Proxy != String.Empty && txt_Port != String.Empty)
                {
                    sYaz.WriteLine(txt_Proxy + ":" + txt_Port);
                    //proxy adres ve portundan sonra kullanıcı adı ve şifre parametrelerini alır
                    if (txt_KullaniciAdi != String.Empty && txt_Sifre != String.Empty)
                    {
                        sYaz.WriteLine(txt_KullaniciAdi + ":" + txt_Sifre);
                    }
                }
                sYaz.Close();
            }

        }

    }
}
