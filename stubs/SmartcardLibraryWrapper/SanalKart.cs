// STAND-IN: the file of one virtual smart card, read and written by the CardLibraryW stand-in
// and written by the stand-in activation service when it issues cards. No real card or card
// maker's format is behind it. The folder of the card files is named by the environment
// variable PALMA_SANAL_KARTLAR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace SmartcardLibraryWrapper
{
    public class SanalAnahtar
    {
        public byte[] Id;
        public string Etiket;
        // PKCS#8 DER of the RSA private key; the public key is derived from it.
        public byte[] OzelAnahtar;
    }

    public class SanalSertifika
    {
        public byte[] Id;
        public string Etiket;
        public byte[] Der;
    }

    public class SanalKart
    {
        public const string KlasorDegiskeni = "PALMA_SANAL_KARTLAR";

        public string OkuyucuAdi;
        public string Kutuphane;
        public string SeriNo;
        public string KullaniciPIN;
        public string GuvenlikPIN;
        public int HataliPINSayisi;
        public List<SanalAnahtar> Anahtarlar = new List<SanalAnahtar>();
        public List<SanalSertifika> Sertifikalar = new List<SanalSertifika>();

        [XmlIgnore]
        public string Dosya;

        static readonly XmlSerializer serializer = new XmlSerializer(typeof(SanalKart));

        public static SanalKart Oku(string dosya)
        {
            using (FileStream fs = File.OpenRead(dosya))
            {
                SanalKart kart = (SanalKart)serializer.Deserialize(fs);
                kart.Dosya = dosya;
                return kart;
            }
        }

        public void Kaydet()
        {
            using (FileStream fs = File.Create(Dosya))
            {
                serializer.Serialize(fs, this);
            }
        }

        // Every card file of the folder, in the order of their names: the order of the slots.
        public static List<SanalKart> KlasordekiKartlar()
        {
            string klasor = Environment.GetEnvironmentVariable(KlasorDegiskeni);
            if (string.IsNullOrEmpty(klasor) || !Directory.Exists(klasor))
            {
                return new List<SanalKart>();
            }
            return Directory.GetFiles(klasor, "*.kart").OrderBy(d => d, StringComparer.Ordinal).Select(Oku).ToList();
        }
    }
}
