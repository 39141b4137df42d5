/*
 * Covers rule checks that need no card: activation codes tied to a card serial and a certificate's
 * public key thumbprint, and PIN and PUK derived from a six character code. It also covers turning
 * hexadecimal mechanism flags into names, the PIN text box checks, and rejection of a non-digit
 * PIN on two forms. Message boxes raised by the checks are collected and closed through
 * TestOrtami.Mesajlar, so no test waits on one.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.Math;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class KuralTests
    {
        readonly TestOrtami ortam;

        public KuralTests(TestOrtami ortam)
        {
            this.ortam = ortam;
        }

        [Fact]
        public void AktivasyonKodlariAyniKartVeSertifikaIcinDogrulanirPINVePUKTuretilir()
        {
            byte[] sertifika = new X509Certificate2(AppDomain.CurrentDomain.BaseDirectory + "/TURKTRUST_Elektronik_Sertifika_Hizmet_Saglayicisi_h4.crt").RawData;
            // The codes are generated from this thumbprint, but the verify calls get the raw
            // certificate and must derive the same thumbprint themselves.
            byte[] parmakIzi = csActivationUtils.getPublicKeyThumbprintFromCertificate(sertifika).ToByteArray();
            // BouncyCastle's ToByteArray gives signed big-endian bytes. Both serials have the top
            // bit set, so each array gets a leading zero byte and is 9 bytes long.
            byte[] seri = new BigInteger("8007C5A6EFE07830", 16).ToByteArray();
            byte[] baskaSeri = new BigInteger("F7FFE0A709D2C179", 16).ToByteArray();

            string pinKodu = csActivationUtils.generatePINActivationCode(seri, parmakIzi);
            Assert.True(csActivationUtils.verifyPINActivationCode(pinKodu, seri, sertifika));
            // A code made for one serial must fail for another serial with the same certificate.
            Assert.False(csActivationUtils.verifyPINActivationCode(pinKodu, baskaSeri, sertifika));

            string pukKodu = csActivationUtils.generatePUKActivationCode(seri, parmakIzi);
            Assert.True(csActivationUtils.verifyPUKActivationCode(pukKodu, seri, sertifika));
            Assert.False(csActivationUtils.verifyPUKActivationCode(pukKodu, baskaSeri, sertifika));

            // Only a six character code is accepted: five or seven characters give null. A valid
            // code yields a six-digit PIN and a six-digit PUK, and the two differ.
            string pin = csActivationUtils.computePINFromActivationCode("ABCDEF", sertifika);
            string puk = csActivationUtils.computePUKFromActivationCode("ABCDEF", sertifika);
            Assert.Matches("^[0-9]{6}$", pin);
            Assert.Matches("^[0-9]{6}$", puk);
            Assert.NotEqual(pin, puk);
            Assert.Null(csActivationUtils.computePINFromActivationCode("ABCDE", sertifika));
            Assert.Null(csActivationUtils.computePUKFromActivationCode("ABCDEFG", sertifika));
        }

        [Fact]
        public void MekanizmaBayraklariVirgulleAyrilir()
        {
            csMechanismFlag bayrak = new csMechanismFlag();
            // 0x00002901 sets the bits 0x1, 0x100, 0x800 and 0x2000, and their four names come
            // back joined by a comma and a space. The order is the one the method produces, not
            // bit order.
            Assert.Equal("CKF_HW, CKF_SIGN, CKF_ENCRYPT, CKF_VERIFY", bayrak.Sayi("00002901"));
            Assert.Equal("CKF_DIGEST, CKF_DECRYPT, CKF_GENERATE, CKF_DERIVE, CKF_WRAP, CKF_EXTENSION", bayrak.Sayi("800A8600"));
            // With no bits set the result is an empty string, with no stray separator.
            Assert.Equal("", bayrak.Sayi("00000000"));
        }

        [Fact]
        public void PINAlaniKontrolleriBosUzunlukVeOnayiDenetler()
        {
            csKontrollerSinifi kontroller = new csKontrollerSinifi();
            ErrorProvider hata = new ErrorProvider();
            // Builds two text boxes from the strings, runs the check while any message box is
            // closed, and returns the check's result.
            Func<string, string, Func<TextBox, TextBox, bool>, bool> kontrol = (pin1, pin2, kural) =>
            {
                bool sonuc = false;
                TestOrtami.Mesajlar(() => sonuc = kural(new TextBox { Text = pin1 }, new TextBox { Text = pin2 }));
                return sonuc;
            };

            Assert.False(kontrol("", "1234", (a, b) => kontroller.TextBoxSifreKontBosmu(a, b, hata)));
            Assert.True(kontrol("1234", "1234", (a, b) => kontroller.TextBoxSifreKontBosmu(a, b, hata)));
            // Length cases: 3 characters in both boxes fails. With one box at 4 characters, a
            // second box at 9 characters passes and at 10 fails.
            Assert.False(kontrol("123", "123", (a, b) => kontroller.TextBoxSifreKontUznlk(a, b, hata)));
            Assert.True(kontrol("1234", "123456789", (a, b) => kontroller.TextBoxSifreKontUznlk(a, b, hata)));
            Assert.False(kontrol("1234", "1234567890", (a, b) => kontroller.TextBoxSifreKontUznlk(a, b, hata)));
            Assert.False(kontrol("1234", "1235", (a, b) => kontroller.TextBoxSifreKontOnay(a, b, hata)));
            Assert.True(kontrol("1234", "1234", (a, b) => kontroller.TextBoxSifreKontOnay(a, b, hata)));
        }

        [Theory]
        [InlineData("eTPKCS11.dll", "tsmi_BlokajKaldir", "btn_PINDegistir")]
        [InlineData("akisp11.dll", "tsmi_Aktivasyon", "btn_PINOlustur")]
        public void FormlarRakamOlmayanPINiReddeder(string kutuphane, string menu, string dugme)
        {
            frmAnaEkran ana;
            Form form = AktivasyonTests.FormuAc(ortam, kutuphane, menu, out ana);
            try
            {
                // The group holding the PIN boxes is enabled directly, so the boxes take input
                // before the click.
                TestOrtami.Alan<GroupBox>(form, "groupBox1").Enabled = true;
                TestOrtami.Alan<TextBox>(form, "txt_YeniPIN").Text = "12a4";
                TestOrtami.Alan<TextBox>(form, "txt_YeniPINTekrar").Text = "12a4";
                Assert.Equal(new[] { "PIN sadece rakamlardan oluşmalıdır!" }, TestOrtami.Tikla(form, dugme));
            }
            finally
            {
                // Closes the main screen even when an assertion fails.
                ana.Close();
            }
        }
    }
}
