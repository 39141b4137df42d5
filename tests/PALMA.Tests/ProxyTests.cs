using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class ProxyTests
    {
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
            string eskiIcerik = File.Exists(dosya) ? File.ReadAllText(dosya) : null;
            try
            {
                EkrandanKaydet(ekran =>
                {
                    TestOrtami.Alan<RadioButton>(ekran, "rdbtn_KayitliProxy").Checked = true;
                    TestOrtami.Alan<TextBox>(ekran, "txt_Proxy").Text = "localhost";
                    TestOrtami.Alan<TextBox>(ekran, "txt_Port").Text = "9";
                    TestOrtami.Alan<TextBox>(ekran, "txt_KullaniciAdi").Text = "ali";
                    TestOrtami.Alan<TextBox>(ekran, "txt_Sifre").Text = "gizli";
                });
                Assert.Equal(new[] { "rdbtn_KayitliProxy", "localhost:9", "ali:gizli" }, File.ReadAllLines(dosya));
                csKontrollerSinifi kontroller = new csKontrollerSinifi();
                Assert.Equal(new Uri("http://localhost:9"), kontroller.bindingAktivBlok.ProxyAddress);
                Assert.False(kontroller.bindingAktivBlok.UseDefaultWebProxy);

                EkrandanKaydet(ekran => TestOrtami.Alan<RadioButton>(ekran, "rdbtn_ProxyYok").Checked = true);
                kontroller = new csKontrollerSinifi();
                Assert.Null(kontroller.bindingAktivBlok.ProxyAddress);
                Assert.False(kontroller.bindingAktivBlok.UseDefaultWebProxy);
            }
            finally
            {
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
    }
}
