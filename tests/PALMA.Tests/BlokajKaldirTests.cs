/*
 * Drives the unblocking form against the virtual eTPKCS11.dll card, opened through
 * AktivasyonTests.FormuAc. The first test enters the SMS confirmation code and a new PIN, then
 * reads the card file and the service record back. The second gives a code that the service turns
 * down and checks that both PIN group boxes stay disabled.
 */
using System.Linq;
using System.Windows.Forms;
using SmartcardLibraryWrapper;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class BlokajKaldirTests
    {
        readonly TestOrtami ortam;

        public BlokajKaldirTests(TestOrtami ortam)
        {
            this.ortam = ortam;
        }

        [Fact]
        public void BlokajKaldirmaPINiAcarSertifikayiYazarVeBildirir()
        {
            frmAnaEkran ana;
            Form blokaj = AktivasyonTests.FormuAc(ortam, "eTPKCS11.dll", "tsmi_BlokajKaldir", out ana);
            try
            {
                string seriNo = SanalKart.Oku(ortam.KartDosyasi("eTPKCS11.dll")).SeriNo;
                // SmsKodu is given the wording of the unblocking SMS here, not the activation one.
                TestOrtami.Alan<TextBox>(blokaj, "txt_SMSKontrolKodu").Text = ortam.SmsKodu(seriNo, "blokaj kaldırma onay kodunuz");
                Assert.Empty(TestOrtami.Tikla(blokaj, "btn_KontrolEt"));

                TestOrtami.Alan<TextBox>(blokaj, "txt_YeniPIN").Text = "1357";
                TestOrtami.Alan<TextBox>(blokaj, "txt_YeniPINTekrar").Text = "1357";
                Assert.Equal(new[] { "Blokaj kaldırılarak yeni PIN belirlenmiştir." }, TestOrtami.Tikla(blokaj, "btn_PINDegistir"));

                SanalKart kart = SanalKart.Oku(ortam.KartDosyasi("eTPKCS11.dll"));
                Assert.Equal("1357", kart.KullaniciPIN);
                Assert.Equal(0, kart.HataliPINSayisi);
                Assert.Equal(kart.Sertifikalar.Single().Id, kart.Anahtarlar.Single().Id);
                Assert.Contains("\"Bildirildi\": true", ortam.Kayit(seriNo));
            }
            finally
            {
                ana.Close();
            }
        }

        [Fact]
        public void YanlisOnayKoduServisceReddedilirVePINAlanlariKapaliKalir()
        {
            frmAnaEkran ana;
            Form blokaj = AktivasyonTests.FormuAc(ortam, "eTPKCS11.dll", "tsmi_BlokajKaldir", out ana);
            try
            {
                TestOrtami.Alan<TextBox>(blokaj, "txt_SMSKontrolKodu").Text = "000000x";
                Assert.StartsWith("Hata kodu: S-1401", Assert.Single(TestOrtami.Tikla(blokaj, "btn_KontrolEt")));
                Assert.False(TestOrtami.Alan<GroupBox>(blokaj, "groupBox1").Enabled);
                Assert.False(TestOrtami.Alan<GroupBox>(blokaj, "groupBox4").Enabled);
            }
            finally
            {
                ana.Close();
            }
        }
    }
}
