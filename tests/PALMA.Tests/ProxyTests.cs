/*
 * Checks proxy settings end to end. The settings form writes a choice to ProxySet.txt under the
 * user's application data, and a newly created controller applies that choice to its service
 * bindings. A local TCP listener acts as a proxy that always answers 407 and records the request
 * header lines, which shows the saved credentials are sent. Another test puts a portless system
 * proxy into the registry and reads it back through the form. The file, the default web proxy and
 * the registry value are put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class ProxyTests
    {
        /// <summary>
        /// Opens the settings form, lets the caller set its controls, clicks save, and expects
        /// exactly one message saying the change applies after a restart.
        /// </summary>
        static void EkrandanKaydet(Action<frmProxyAyarlari> secim)
        {
            frmProxyAyarlari ekran = new frmProxyAyarlari();
            ekran.Show();
            secim(ekran);
            Assert.Contains("yeniden başlatıldığında geçerli", Assert.Single(TestOrtami.Tikla(ekran, "btn_Kaydet")));
        }

        [Fact]
        public void KayitliProxyVeProxyYokSonrakiBaslangictaBaglantiyaUygulanir()
        {
            string dosya = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Palma", "ProxySet.txt");
            // Keeps the user's existing settings; null means the file did not exist, and it is
            // then deleted at the end.
            string eskiIcerik = File.Exists(dosya) ? File.ReadAllText(dosya) : null;
            // Restored in finally, because WebRequest.DefaultWebProxy is process-wide and the
            // bindings below rely on it.
            IWebProxy eskiProxy = WebRequest.DefaultWebProxy;
            // A proxy that asks every request for a user name and password and keeps the request headers.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            proxy.Start();
            List<string> istekler = new List<string>();
            // Serves one connection at a time until Stop in finally makes AcceptTcpClient throw,
            // which ends the task.
            Task.Run(() =>
            {
                while (true)
                {
                    using (TcpClient baglanti = proxy.AcceptTcpClient())
                    {
                        StreamReader okuyucu = new StreamReader(baglanti.GetStream());
                        // Reads only the header block: the loop ends at the blank line that closes
                        // it, or at end of stream.
                        for (string satir = okuyucu.ReadLine(); !string.IsNullOrEmpty(satir); satir = okuyucu.ReadLine())
                        {
                            istekler.Add(satir);
                        }
                        // Every request gets 407 with a Basic challenge, so the client must retry
                        // with a Proxy-Authorization header.
                        byte[] yanit = Encoding.ASCII.GetBytes("HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"palma\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        baglanti.GetStream().Write(yanit, 0, yanit.Length);
                    }
                }
            });
            try
            {
                EkrandanKaydet(ekran =>
                {
                    TestOrtami.Alan<RadioButton>(ekran, "rdbtn_KayitliProxy").Checked = true;
                    TestOrtami.Alan<TextBox>(ekran, "txt_Proxy").Text = "localhost";
                    TestOrtami.Alan<TextBox>(ekran, "txt_Port").Text = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
                    TestOrtami.Alan<TextBox>(ekran, "txt_KullaniciAdi").Text = "ayşe";
                    TestOrtami.Alan<TextBox>(ekran, "txt_Sifre").Text = "gizli";
                });
                csKontrollerSinifi kontroller = new csKontrollerSinifi();
                // A saved proxy is applied through the default web proxy, so both bindings are set
                // to use it.
                Assert.True(kontroller.bindingAktivBlok.UseDefaultWebProxy);
                Assert.True(kontroller.bindingOnlineIslemler.UseDefaultWebProxy);
                // The version check of a service behind the saved proxy answers its challenge
                // with the saved user name and password.
                kontroller.endPointAktivBlok = new EndpointAddress("https://palma.test/PlatanAS/SertifikaAktivasyon");
                // The check can't succeed because this proxy never forwards, and exactly one
                // message reports that.
                Assert.Contains("Sürüm kontrolü yapılamamıştır", Assert.Single(TestOrtami.Mesajlar(() => new csUpdater(kontroller).surumGuncelmi())));
                string yetki = istekler.Find(satir => satir.StartsWith("Proxy-Authorization: Basic "));
                // Substring(27) drops the 27 characters of "Proxy-Authorization: Basic ", and the
                // decoded credentials must end in the saved password.
                Assert.EndsWith(":gizli", Encoding.UTF8.GetString(Convert.FromBase64String(yetki.Substring(27))));

                EkrandanKaydet(ekran => TestOrtami.Alan<RadioButton>(ekran, "rdbtn_ProxyYok").Checked = true);
                // Choosing no proxy keeps the earlier address and credentials in the file; only
                // the first line, the chosen radio button's name, changes.
                Assert.Equal(new[] { "rdbtn_ProxyYok", "localhost:" + ((IPEndPoint)proxy.LocalEndpoint).Port, "ayşe:gizli" }, File.ReadAllLines(dosya));
                // A new controller reads the file again, and with no proxy its binding neither
                // uses the default proxy nor gets an address.
                kontroller = new csKontrollerSinifi();
                Assert.Null(kontroller.bindingAktivBlok.ProxyAddress);
                Assert.False(kontroller.bindingAktivBlok.UseDefaultWebProxy);
            }
            finally
            {
                proxy.Stop();
                WebRequest.DefaultWebProxy = eskiProxy;
                if (eskiIcerik == null)
                {
                    File.Delete(dosya);
                }
                else
                {
                    File.WriteAllText(dosya, eskiIcerik);
                }
            }
        }

        [Fact]
        public void PortsuzSistemProxysiAdresKutusunaYazilir()
        {
            // CreateSubKey opens the key for writing and creates it if it is absent.
            RegistryKey ayarlar = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings");
            object eskiDeger = ayarlar.GetValue("ProxyServer");
            ayarlar.SetValue("ProxyServer", "vekil.example");
            try
            {
                frmProxyAyarlari ekran = new frmProxyAyarlari();
                ekran.Show();
                TestOrtami.Alan<RadioButton>(ekran, "rdbtn_SistemProxy").Checked = true;
                Assert.Equal("vekil.example", TestOrtami.Alan<TextBox>(ekran, "txt_Proxy").Text);
                // The value has no ":port" part, so the port box stays empty.
                Assert.Equal("", TestOrtami.Alan<TextBox>(ekran, "txt_Port").Text);
                ekran.Close();
            }
            finally
            {
                // Deletes the value if there was none before, so the user's settings end as they
                // began.
                if (eskiDeger == null)
                {
                    ayarlar.DeleteValue("ProxyServer");
                }
                else
                {
                    ayarlar.SetValue("ProxyServer", eskiDeger);
                }
            }
        }
    }
}
