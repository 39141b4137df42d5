using System.Linq;
using System.Windows.Forms;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.X509;
using SmartcardLibraryWrapper;
using Xunit;

namespace TaltaFen.Tests
{
    /// <summary>
    /// The class is in the xUnit collection "PALMA", so its tests never run in parallel with the
    /// other classes of that collection, and xUnit passes in the TestOrtami as that collection's
    /// fixture.
    /// </summary>
    [Collection("PALMA")]
    public class AktivasyonTests
    {
        readonly TestOrtami ortam;

        public AktivasyonTests(TestOrtami ortam)
        {
            this.ortam = ortam;
        }

        // The main window with the reader of the card of this library chosen, and the form that
        // its menu item opened.
        public static Form FormuAc(TestOrtami ortam, string kutuphane, string menu, out frmAnaEkran ana)
        {
            ana = new frmAnaEkran();
            // Show must raise no message at all, since any text in the list Mesajlar returns fails
            // Assert.Empty.
            Assert.Empty(TestOrtami.Mesajlar(ana.Show));
            // The reader is picked by the name stored in the card file of the given library, so
            // the test finds that card whatever slot its file sorts into.
            TestOrtami.Alan<ToolStripComboBox>(ana, "tscmb_Okuyucular").SelectedItem = SanalKart.Oku(ortam.KartDosyasi(kutuphane)).OkuyucuAdi;
            Assert.Empty(TestOrtami.Mesajlar(TestOrtami.Alan<ToolStripMenuItem>(ana, menu).PerformClick));
            // Single fails if the menu item opened no MDI child or more than one.
            return ana.MdiChildren.Single();
        }

        [Fact]
        public void AktivasyonSertifikayiYazarAnahtariAdlandirirPINiDegistirirVeBildirir()
        {
            frmAnaEkran ana;
            Form aktivasyon = FormuAc(ortam, "akisp11.dll", "tsmi_Aktivasyon", out ana);
            try
            {
                // The serial number is read first because it keys both the SMS code and the
                // service record checked at the end.
                string seriNo = SanalKart.Oku(ortam.KartDosyasi("akisp11.dll")).SeriNo;
                Assert.Contains("numaralı telefonunuza SMS ile gönderilmiştir", Assert.Single(TestOrtami.Tikla(aktivasyon, "btn_SmsGonder")));

                TestOrtami.Alan<TextBox>(aktivasyon, "txt_AktivasyonKodu").Text = ortam.SmsKodu(seriNo, "aktivasyon kodunuz");
                Assert.Empty(TestOrtami.Tikla(aktivasyon, "btn_AktDogrula"));
                // A right code enables groupBox1, while the wrong-code test checks that it stays
                // disabled.
                Assert.True(TestOrtami.Alan<GroupBox>(aktivasyon, "groupBox1").Enabled);
                // With the certificate already on the card, Doğrula goes straight on to the PIN step.
                Assert.Empty(TestOrtami.Tikla(aktivasyon, "btn_AktDogrula"));

                TestOrtami.Alan<TextBox>(aktivasyon, "txt_YeniPIN").Text = "24680";
                TestOrtami.Alan<TextBox>(aktivasyon, "txt_YeniPINTekrar").Text = "24680";
                Assert.Equal(new[] { "Yeni PIN oluşturulmuş, aktivasyon bildiriminiz yapılmıştır." }, TestOrtami.Tikla(aktivasyon, "btn_PINOlustur"));

                // The card file is read again so that the checks see what was saved during the
                // clicks, not the copy read before them.
                SanalKart kart = SanalKart.Oku(ortam.KartDosyasi("akisp11.dll"));
                X509Certificate sertifika = new X509CertificateParser().ReadCertificate(kart.Sertifikalar.Single().Der);
                // The expected ID for both the certificate and the key is SHA-1 over the issuer
                // DN's DER followed by the subject DN's DER.
                byte[] kimlik = sertifika.IssuerDN.GetDerEncoded().Concat(sertifika.SubjectDN.GetDerEncoded()).ToArray();
                Sha1Digest sha1 = new Sha1Digest();
                sha1.BlockUpdate(kimlik, 0, kimlik.Length);
                // SHA-1 fills only the first 20 bytes, so this 21-byte expected ID ends in one
                // zero byte, and the card's IDs must match it in length too.
                byte[] beklenenId = new byte[21];
                sha1.DoFinal(beklenenId, 0);
                Assert.Equal(beklenenId, kart.Sertifikalar.Single().Id);
                Assert.Equal(beklenenId, kart.Anahtarlar.Single().Id);
                // The key's label must equal the first CN value of the certificate's subject.
                Assert.Equal(sertifika.SubjectDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN)[0], kart.Anahtarlar.Single().Etiket);
                Assert.Equal("24680", kart.KullaniciPIN);
                Assert.Contains("\"Bildirildi\": true", ortam.Kayit(seriNo));
            }
            finally
            {
                ana.Close();
            }
        }

        [Fact]
        public void AktivasyonKartaYazmadanOnceYanlisKoduReddeder()
        {
            frmAnaEkran ana;
            Form aktivasyon = FormuAc(ortam, "akisp11.dll", "tsmi_Aktivasyon", out ana);
            try
            {
                string seriNo = SanalKart.Oku(ortam.KartDosyasi("akisp11.dll")).SeriNo;
                TestOrtami.Tikla(aktivasyon, "btn_SmsGonder");
                string kod = ortam.SmsKodu(seriNo, "aktivasyon kodunuz");
                TextBox kodKutusu = TestOrtami.Alan<TextBox>(aktivasyon, "txt_AktivasyonKodu");

                // Dropping the first character leaves the code one short of the six that the
                // message names, so the length message is expected rather than the invalid-code
                // one.
                kodKutusu.Text = kod.Substring(1);
                Assert.Equal(new[] { "Aktivasyon kodunuz 6 karakterden oluşur. Lütfen kontrol ediniz!" }, TestOrtami.Tikla(aktivasyon, "btn_AktDogrula"));

                // The third character is one that the card and certificate fix.
                kodKutusu.Text = kod.Substring(0, 2) + (kod[2] == 'A' ? 'B' : 'A') + kod.Substring(3);
                Assert.Equal(new[] { "Girdiğiniz aktivasyon kodu geçerli değil" }, TestOrtami.Tikla(aktivasyon, "btn_AktDogrula"));
                Assert.False(TestOrtami.Alan<GroupBox>(aktivasyon, "groupBox1").Enabled);
            }
            finally
            {
                ana.Close();
            }
        }
    }
}
