/*
 * Checks the updater, the certificate helper and the service restart warning against the shared
 * test environment. The version check first passes, then fails once a higher version is written
 * into the data folder the service was started with. Four certificate files are first removed from
 * two LocalMachine stores, and the helper must put them back. A failed service restart must show
 * exactly one warning that names the service.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class GuncellemeTests
    {
        /// <summary>
        /// xUnit injects this because the class is in the PALMA collection, and one instance serves
        /// every class of that collection.
        /// </summary>
        readonly TestOrtami ortam;

        public GuncellemeTests(TestOrtami ortam)
        {
            this.ortam = ortam;
        }

        [Fact]
        public void SurumKontroluServisinSurumunuProgramlaKarsilastirir()
        {
            csUpdater guncelleyici = new csUpdater(new csKontrollerSinifi());
            Assert.True(guncelleyici.surumGuncelmi());

            string surumDosyasi = Path.Combine(ortam.VeriKlasoru, "surum.txt");
            // A version far above the program's makes the check report the program as outdated.
            // The file is deleted afterwards so the first assertion still holds on later runs.
            File.WriteAllText(surumDosyasi, "9.9.99999999");
            try
            {
                Assert.False(guncelleyici.surumGuncelmi());
            }
            finally
            {
                File.Delete(surumDosyasi);
            }
        }

        [Fact]
        public void KokVeAltKokSertifikalariDepolaraEklenir()
        {
            // The certificate files are opened by relative name, so the working directory must be
            // the test output folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string[][] depolarVeDosyalar = {
                new[] { "Root", "TURKTRUST_Elektronik_Sertifika_Hizmet_Saglayicisi_h4.crt", "TURKTRUST_Nitelikli_Elektronik_Sertifika_Hizmetleri_h4.crt" },
                new[] { "CA", "194_TURKTRUST_Elektronik_Sertifika_Hizmet_Saglayicisi_h7.crt", "196_TURKTRUST_Nitelikli_Elektronik_Sertifika_Hizmetleri_h7.crt" } };
            // Each store starts without the certificates that it must get.
            foreach (string[] depoVeDosyalar in depolarVeDosyalar)
            {
                X509Store depo = new X509Store(depoVeDosyalar[0], StoreLocation.LocalMachine);
                depo.Open(OpenFlags.ReadWrite);
                for (int i = 1; i < depoVeDosyalar.Length; i++)
                {
                    depo.Remove(new X509Certificate2(depoVeDosyalar[i]));
                }
                depo.Close();
            }
            // Needs write access to the LocalMachine stores, just as the removal loop above does.
            Assert.True(csKokAltKokIsleri.kokSertifikalariKontrolEtYukle());

            foreach (string[] depoVeDosyalar in depolarVeDosyalar)
            {
                X509Store depo = new X509Store(depoVeDosyalar[0], StoreLocation.LocalMachine);
                depo.Open(OpenFlags.ReadOnly);
                for (int i = 1; i < depoVeDosyalar.Length; i++)
                {
                    // The file name is passed as the failure message, so a failure shows which
                    // certificate is missing.
                    Assert.True(depo.Certificates.Contains(new X509Certificate2(depoVeDosyalar[i])), depoVeDosyalar[i]);
                }
                depo.Close();
            }
        }

        [Fact]
        public void ServisYenidenBaslatilamayincaServisAdiylaUyarir()
        {
            // The whole text, including the line break, must match, and exactly one message box
            // may appear.
            Assert.Equal(new[] { "SCardSvr servisinin yeniden başlatılmasıyla ilgili problem oluştu. Yeniden deneyiniz veya akıllı kart ve sertifika yayma servislerini elle yeniden başlatınız." + Environment.NewLine + "Çağrı merkezi numaramız : 0850 555 0 100" },
                TestOrtami.Mesajlar(() => new csKontrollerSinifi().servisYenidenBaslat("SCardSvr")));
        }
    }
}
