// STAND-IN for the certificate authority's activation web service, which cannot be had here.
// A small HTTPS SOAP 1.1 service on localhost that answers the five operations the program calls
// from its own records. At its first start it issues two virtual cards (KartBasimi.cs).
// Usage: dotnet PalmaWsStandIn.dll <port> <data folder>; the virtual cards folder is named by
// PALMA_SANAL_KARTLAR. The user name and password it accepts come from PALMAWS_KULLANICI and
// PALMAWS_PAROLA (by default the pair the program sends), the version it answers from
// <data folder>/surum.txt (by default the program's own). The SMS gateway is a stand-in too:
// every SMS is printed and appended to <data folder>/sms.log.
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Xml.Linq;

namespace PalmaWsStandIn
{
    public class KartKaydi
    {
        public string SeriNo { get; set; }
        public string Kutuphane { get; set; }
        public int Barkod { get; set; }
        public string Telefon { get; set; }
        public string TcKimlikNo { get; set; }
        public string SertifikaSeriNo { get; set; }
        public byte[] Sertifika { get; set; }
        public string PINAktivasyonKodu { get; set; }
        public string PUKAktivasyonKodu { get; set; }
        public string OnayKodu { get; set; }
        public bool Bildirildi { get; set; }
    }

    class Yanit
    {
        public int? HataKodu;
        public string HataMesaji;
        public int IntVal;
        public byte[] ObjVal;
        public string StrVal;

        public static Yanit Hata(int kod, string mesaj)
        {
            return new Yanit { HataKodu = kod, HataMesaji = mesaj };
        }
    }

    public static class Program
    {
        const string VARSAYILAN_SURUM = "1.0.21082301";
        static readonly XNamespace soapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace servisNs = "urn:SertifikaAktivasyon";
        static readonly XNamespace xsiNs = "http://www.w3.org/2001/XMLSchema-instance";
        static readonly object kilit = new object();
        static string veriKlasoru;

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            veriKlasoru = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(Path.Combine(veriKlasoru, "kayitlar"));
            if (Directory.GetFiles(Path.Combine(veriKlasoru, "kayitlar")).Length == 0)
            {
                KartBasimi.KartlariBas(veriKlasoru);
            }
            X509Certificate2 tlsSertifikasi = KartBasimi.TlsSertifikasi(veriKlasoru);

            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o => o.ListenLocalhost(port, l => l.UseHttps(tlsSertifikasi)));
            WebApplication app = builder.Build();
            app.MapPost("/{**yol}", SoapIste);
            Console.WriteLine("Sertifika aktivasyon servisi (stand-in) https://localhost:" + port + "/ dinleniyor.");
            app.Run();
        }

        static async Task SoapIste(HttpContext ctx)
        {
            XDocument istek = await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted);
            XElement islem = istek.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            Dictionary<string, string> p = islem.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            Yanit yanit;
            lock (kilit)
            {
                yanit = Isle(islem.Name.LocalName, p);
            }
            XElement donus = new XElement(servisNs + "return");
            if (yanit.HataKodu != null)
            {
                donus.Add(new XElement(servisNs + "exVal",
                    new XElement(servisNs + "hataKodu", yanit.HataKodu),
                    new XElement(servisNs + "hataMesaji", yanit.HataMesaji)));
            }
            donus.Add(new XElement(servisNs + "intVal", yanit.IntVal));
            if (yanit.ObjVal != null)
            {
                donus.Add(new XElement(servisNs + "objVal", new XAttribute(xsiNs + "type", "xs:base64Binary"),
                    new XAttribute(XNamespace.Xmlns + "xs", "http://www.w3.org/2001/XMLSchema"), Convert.ToBase64String(yanit.ObjVal)));
            }
            if (yanit.StrVal != null)
            {
                donus.Add(new XElement(servisNs + "strVal", yanit.StrVal));
            }
            XDocument cevap = new XDocument(new XElement(soapNs + "Envelope",
                new XAttribute(XNamespace.Xmlns + "xsi", xsiNs.NamespaceName),
                new XElement(soapNs + "Body", new XElement(servisNs + (islem.Name.LocalName + "Response"), donus))));
            byte[] govde = System.Text.Encoding.UTF8.GetBytes(cevap.ToString(SaveOptions.DisableFormatting));
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength = govde.Length;
            // Mono's WCF client, called on a WinForms thread, can hang on a reused connection.
            ctx.Response.Headers.Connection = "close";
            await ctx.Response.Body.WriteAsync(govde, ctx.RequestAborted);
        }

        static Yanit Isle(string islem, Dictionary<string, string> p)
        {
            if (islem == "guncelPalmaVersiyonuAl")
            {
                string surumDosyasi = Path.Combine(veriKlasoru, "surum.txt");
                return new Yanit { StrVal = File.Exists(surumDosyasi) ? File.ReadAllText(surumDosyasi).Trim() : VARSAYILAN_SURUM };
            }
            if (p.GetValueOrDefault("kullaniciAdi") != (Environment.GetEnvironmentVariable("PALMAWS_KULLANICI") ?? "palma")
                || p.GetValueOrDefault("parola") != (Environment.GetEnvironmentVariable("PALMAWS_PAROLA") ?? "YOUR_PASSWORD_HERE"))
            {
                return Yanit.Hata(1001, "Kullanıcı adı veya parola hatalı.");
            }
            KartKaydi kayit = KayitOku(p.GetValueOrDefault("kartSeriNo") ?? "");
            if (kayit == null)
            {
                return Yanit.Hata(1101, "Kart seri numarası kayıtlı değil.");
            }
            switch (islem)
            {
                case "sertifikaAktivasyonSMSGonder":
                    SmsGonder(kayit.Telefon, "Kart " + kayit.SeriNo + " aktivasyon kodunuz: " + kayit.PINAktivasyonKodu);
                    return new Yanit { StrVal = kayit.Telefon.Substring(0, 4) + "*****" + kayit.Telefon.Substring(9), ObjVal = kayit.Sertifika, IntVal = kayit.Barkod };
                case "pukSeedAl":
                    if (p.GetValueOrDefault("smsOnayKodu") != kayit.OnayKodu)
                    {
                        return Yanit.Hata(1401, "SMS onay kodu hatalı.");
                    }
                    return new Yanit { StrVal = kayit.PUKAktivasyonKodu, ObjVal = kayit.Sertifika };
                case "sertifikaAktivasyonBildir":
                case "sertifikaAktivasyonBildirPUK":
                    if (p.GetValueOrDefault("tcKimlikNo") != kayit.TcKimlikNo || p.GetValueOrDefault("sertifikaSeriNo") != kayit.SertifikaSeriNo)
                    {
                        return Yanit.Hata(1201, "Bildirilen bilgiler kayıtla uyuşmuyor.");
                    }
                    if (kayit.Bildirildi)
                    {
                        return Yanit.Hata(1303, "Kartın aktivasyonu daha önce bildirilmiş.");
                    }
                    kayit.Bildirildi = true;
                    KayitYaz(veriKlasoru, kayit);
                    return new Yanit();
            }
            return Yanit.Hata(1000, "Bilinmeyen işlem: " + islem);
        }

        static KartKaydi KayitOku(string seriNo)
        {
            string dosya = Path.Combine(veriKlasoru, "kayitlar", seriNo + ".json");
            return seriNo.All(Uri.IsHexDigit) && File.Exists(dosya) ? JsonSerializer.Deserialize<KartKaydi>(File.ReadAllText(dosya)) : null;
        }

        public static void KayitYaz(string klasor, KartKaydi kayit)
        {
            File.WriteAllText(Path.Combine(klasor, "kayitlar", kayit.SeriNo + ".json"), JsonSerializer.Serialize(kayit, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SmsGonder(string telefon, string mesaj)
        {
            string satir = DateTime.Now.ToString("s") + "\t" + telefon + "\t" + mesaj;
            Console.WriteLine("SMS " + satir);
            File.AppendAllText(Path.Combine(veriKlasoru, "sms.log"), satir + Environment.NewLine);
        }
    }
}
