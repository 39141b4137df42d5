// STAND-IN: card issuing of the stand-in activation service, as a certificate authority does it:
// its own CA, then for each card an RSA key pair, a user certificate, a token serial, a barcode,
// a phone number, the PIN and PUK activation codes (TaltaFen.csActivationUtils, linked from src/)
// and the card's PINs derived from them. It also makes the service's TLS certificate.
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SmartcardLibraryWrapper;
using TaltaFen;
using BigInteger = Org.BouncyCastle.Math.BigInteger;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace PalmaWsStandIn
{
    static class KartBasimi
    {
        static readonly SecureRandom rastgele = new SecureRandom();

        public static void KartlariBas(string veriKlasoru)
        {
            string kartKlasoru = Environment.GetEnvironmentVariable(SanalKart.KlasorDegiskeni);
            if (string.IsNullOrEmpty(kartKlasoru))
            {
                throw new InvalidOperationException(SanalKart.KlasorDegiskeni + " sanal kart klasörünü göstermelidir.");
            }
            Directory.CreateDirectory(kartKlasoru);

            AsymmetricCipherKeyPair caAnahtari = AnahtarUret();
            X509Name caAdi = new X509Name("CN=Sanal Sertifika Hizmet Saglayicisi (stand-in), C=TR");
            X509Certificate caSertifikasi = SertifikaUret(caAdi, caAdi, caAnahtari.Public, caAnahtari.Private, true);
            File.WriteAllBytes(Path.Combine(veriKlasoru, "ca.crt"), caSertifikasi.GetEncoded());

            KartBas(veriKlasoru, kartKlasoru, "kart1", "Sanal Kart Okuyucu 1", "eTPKCS11.dll", "AYŞE YILMAZ", caAdi, caAnahtari.Private);
            KartBas(veriKlasoru, kartKlasoru, "kart2", "Sanal Kart Okuyucu 2", "akisp11.dll", "MEHMET DEMİR", caAdi, caAnahtari.Private);
        }

        static void KartBas(string veriKlasoru, string kartKlasoru, string dosyaAdi, string okuyucu, string kutuphane, string adSoyad, X509Name caAdi, AsymmetricKeyParameter caOzelAnahtari)
        {
            AsymmetricCipherKeyPair anahtar = AnahtarUret();
            string tcKimlikNo = (rastgele.Next(1, 10)).ToString() + Rakamlar(10);
            X509Name konu = new X509Name(new ArrayList { X509Name.C, X509Name.SerialNumber, X509Name.CN }, new ArrayList { "TR", tcKimlikNo, adSoyad });
            X509Certificate sertifika = SertifikaUret(konu, caAdi, anahtar.Public, caOzelAnahtari, false);
            byte[] der = sertifika.GetEncoded();

            string seriNo = Convert.ToHexString(SecureRandom.GetNextBytes(rastgele, 8));
            byte[] kartSeriBytes = new BigInteger(seriNo, 16).ToByteArray();
            byte[] parmakIzi = csActivationUtils.getPublicKeyThumbprintFromCertificate(der).ToByteArray();
            string pinKodu = csActivationUtils.generatePINActivationCode(kartSeriBytes, parmakIzi);
            string pukKodu = csActivationUtils.generatePUKActivationCode(kartSeriBytes, parmakIzi);
            string puk = csActivationUtils.computePUKFromActivationCode(pukKodu, der);

            KartKaydi kayit = new KartKaydi
            {
                SeriNo = seriNo,
                Kutuphane = kutuphane,
                Barkod = rastgele.Next(100000000, 999999999),
                Telefon = "05" + Rakamlar(9),
                TcKimlikNo = tcKimlikNo,
                SertifikaSeriNo = sertifika.SerialNumber.ToString(10),
                Sertifika = der,
                PINAktivasyonKodu = pinKodu,
                PUKAktivasyonKodu = pukKodu,
                OnayKodu = Rakamlar(6)
            };
            Program.KayitYaz(veriKlasoru, kayit);

            SanalKart kart = new SanalKart
            {
                Dosya = Path.Combine(kartKlasoru, dosyaAdi + ".kart"),
                OkuyucuAdi = okuyucu,
                Kutuphane = kutuphane,
                SeriNo = seriNo,
                KullaniciPIN = csActivationUtils.computePINFromActivationCode(pinKodu, der),
                // eTPKCS11.dll kartlarında güvenlik yetkilisi PIN'i PUK'un önüne 18 sıfır eklenmiş halidir.
                GuvenlikPIN = kutuphane == "eTPKCS11.dll" ? "000000000000000000" + puk : puk,
                // eTPKCS11.dll kartı, üç hatalı girişten sonraki gibi blokeli basılır.
                HataliPINSayisi = kutuphane == "eTPKCS11.dll" ? 3 : 0
            };
            kart.Anahtarlar.Add(new SanalAnahtar
            {
                Id = SecureRandom.GetNextBytes(rastgele, 4),
                Etiket = "Kart Anahtari",
                OzelAnahtar = PrivateKeyInfoFactory.CreatePrivateKeyInfo(anahtar.Private).GetDerEncoded()
            });
            kart.Kaydet();
            Program.SmsGonder(kayit.Telefon, "Kart " + seriNo + " blokaj kaldırma onay kodunuz: " + kayit.OnayKodu);
        }

        static AsymmetricCipherKeyPair AnahtarUret()
        {
            RsaKeyPairGenerator uretec = new RsaKeyPairGenerator();
            uretec.Init(new KeyGenerationParameters(rastgele, 2048));
            return uretec.GenerateKeyPair();
        }

        static X509Certificate SertifikaUret(X509Name konu, X509Name yayinci, AsymmetricKeyParameter acikAnahtar, AsymmetricKeyParameter imzalayan, bool ca)
        {
            X509V3CertificateGenerator uretec = new X509V3CertificateGenerator();
            uretec.SetSerialNumber(new BigInteger(63, rastgele).Add(BigInteger.One));
            uretec.SetIssuerDN(yayinci);
            uretec.SetSubjectDN(konu);
            uretec.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            uretec.SetNotAfter(DateTime.UtcNow.AddYears(3));
            uretec.SetPublicKey(acikAnahtar);
            uretec.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(ca));
            uretec.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(ca ? KeyUsage.KeyCertSign | KeyUsage.CrlSign : KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
            return uretec.Generate(new Asn1SignatureFactory("SHA256WITHRSA", imzalayan, rastgele));
        }

        static string Rakamlar(int uzunluk)
        {
            return string.Concat(Enumerable.Range(0, uzunluk).Select(i => rastgele.Next(10).ToString()));
        }

        // The TLS certificate for localhost, made at first start; server.crt is what
        // `cert-sync --user` trusts. Mono takes it as an anchor only with CA true.
        public static X509Certificate2 TlsSertifikasi(string veriKlasoru)
        {
            string pfx = Path.Combine(veriKlasoru, "server.pfx");
            if (!File.Exists(pfx))
            {
                using RSA rsa = RSA.Create(2048);
                CertificateRequest istek = new CertificateRequest("CN=localhost, OU=" + Guid.NewGuid().ToString("N"), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                istek.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                SubjectAlternativeNameBuilder san = new SubjectAlternativeNameBuilder();
                san.AddDnsName("localhost");
                san.AddIpAddress(System.Net.IPAddress.Loopback);
                istek.CertificateExtensions.Add(san.Build());
                using X509Certificate2 sertifika = istek.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(3));
                File.WriteAllBytes(pfx, sertifika.Export(X509ContentType.Pfx));
                File.WriteAllText(Path.Combine(veriKlasoru, "server.crt"), sertifika.ExportCertificatePem());
            }
            return new X509Certificate2(pfx);
        }
    }
}
