/*
 * Holds the values for one request as a plain property bag of strings, numeric codes, byte arrays,
 * a BouncyCastle certificate, two dates and two strings with preset values. Every property is a
 * direct get/set over its private field, with no validation, conversion or change notification, so
 * a reader gets back exactly what was last assigned. The type does no work itself: other code
 * fills an instance and reads it back, and all of its state lives in that instance. Fields without
 * an initializer start at the language defaults: null for strings and arrays, zero for numbers,
 * and DateTime.MinValue for dates.
 */
using System;

namespace TaltaFen
{
    public class csOnlineYenileme
    {
        private String pin;

        public String PIN
        {
            get { return pin; }
            set { pin = value; }
        }
        private String sertifikaSahibiEmail;

        public String SertifikaSahibiEmail
        {
            get { return sertifikaSahibiEmail; }
            set { sertifikaSahibiEmail = value; }
        }

        private String ipadresi;

        public String Ipadresi
        {
            get { return ipadresi; }
            set { ipadresi = value; }
        }
        private String nonce;

        public String Nonce
        {
            get { return nonce; }
            set { nonce = value; }
        }
        private String dogumYeri;

        public String DogumYeri
        {
            get { return dogumYeri; }
            set { dogumYeri = value; }
        }

        private String smsOnayKodu;

        public String SmsOnayKodu
        {
            get { return smsOnayKodu; }
            set { smsOnayKodu = value; }
        }
        private String kokSertifikaKeyIdentifier;

        public String KokSertifikaKeyIdentifier
        {
            get { return kokSertifikaKeyIdentifier; }
            set { kokSertifikaKeyIdentifier = value; }
        }
        private String kartSeriNo;

        public String KartSeriNo
        {
            get { return kartSeriNo; }
            set { kartSeriNo = value; }
        }
        private String yenilenecekSertifikaSuresi;

        public String YenilenecekSertifikaSuresi
        {
            get { return yenilenecekSertifikaSuresi; }
            set { yenilenecekSertifikaSuresi = value; }
        }

        /// <summary>
        /// A binary floating-point Double cannot hold amounts such as 0.1 exactly, so any rounding
        /// for display or totals is left to the code that reads this value.
        /// </summary>
        private Double yenilenecekSertifikaUcreti;

        public Double YenilenecekSertifikaUcreti
        {
            get { return yenilenecekSertifikaUcreti; }
            set { yenilenecekSertifikaUcreti = value; }
        }

        /// <summary>
        /// Zero until set. The class gives the number no meaning or range, so the code that writes
        /// it and the code that reads it must agree on its values.
        /// </summary>
        private int basvuruTipi;

        public int BasvuruTipi
        {
            get { return basvuruTipi; }
            set { basvuruTipi = value; }
        }

        /// <summary>
        /// The getter returns the same array the setter received, not a copy, so changing its bytes
        /// afterwards changes what this object holds. The same holds for every byte[] property
        /// here.
        /// </summary>
        private byte[] basvuruImza;

        public byte[] BasvuruImza
        {
            get { return basvuruImza; }
            set { basvuruImza = value; }
        }
        /// <summary>
        /// Starts at -1 rather than 0, so a reader can tell a never-assigned value from an explicit
        /// 0.
        /// </summary>
        private int faturaBilgi=-1;

        public int FaturaBilgi
        {
            get { return faturaBilgi; }
            set { faturaBilgi = value; }
        }
        private String cvc;

        public String Cvc
        {
            get { return cvc; }
            set { cvc = value; }
        }

        private String krediKartNo;

        public String KrediKartNo
        {
            get { return krediKartNo; }
            set { krediKartNo = value; }
        }


        private String kartSonKullanmaTarihi;

        public String KartSonKullanmaTarihi
        {
            get { return kartSonKullanmaTarihi; }
            set { kartSonKullanmaTarihi = value; }
        }


        private String kartSahibiAdi;

        public String KartSahibiAdi
        {
            get { return kartSahibiAdi; }
            set { kartSahibiAdi = value; }
        }

        /// <summary>
        /// Starts at 1, so a fresh instance already reports that value without any assignment.
        /// </summary>
        private int odemeSekli = 1;

        public int OdemeSekli
        {
            get { return odemeSekli; }
            set { odemeSekli = value; }
        }


         private byte[] tokenSerialBytesKarttan;

        public byte[] TokenSerialBytesKarttan
        {
            get { return tokenSerialBytesKarttan; }
            set { tokenSerialBytesKarttan = value; }
        }
        private byte[] sertifikaKarttanByteArray;

        public byte[] SertifikaKarttanByteArray
        {
            get { return sertifikaKarttanByteArray; }
            set { sertifikaKarttanByteArray = value; }
        }
        /// <summary>
        /// Holds a parsed certificate object separate from the raw bytes in
        /// sertifikaKarttanByteArray. Nothing here keeps the two in step, so whoever sets one must
        /// set the other to match.
        /// </summary>
        private Org.BouncyCastle.X509.X509Certificate sertifikaKarttan;

        public Org.BouncyCastle.X509.X509Certificate SertifikaKarttan
        {
            get { return sertifikaKarttan; }
            set { sertifikaKarttan = value; }
        }

        /// <summary>
        /// As with faturaBilgi, -1 is the value before any choice is assigned.
        /// </summary>
        private int renewRekey = -1;

        public int RenewRekey
        {
            get { return renewRekey; }
            set { renewRekey = value; }
        }

        private String sertifikaSahibiTC;

        public String SertifikaSahibiTC
        {
            get { return sertifikaSahibiTC; }
            set { sertifikaSahibiTC = value; }
        }

        private String sertifikaSahibiAdSoyad;

        public String SertifikaSahibiAdSoyad
        {
            get { return sertifikaSahibiAdSoyad; }
            set { sertifikaSahibiAdSoyad = value; }
        }

        /// <summary>
        /// DateTime.MinValue until assigned. The class does not check that this date comes before
        /// sertifikaBitisT.
        /// </summary>
        private DateTime sertifikaBaslangicT;

        public DateTime SertifikaBaslangicT
        {
            get { return sertifikaBaslangicT; }
            set { sertifikaBaslangicT = value; }
        }

        private DateTime sertifikaBitisT;


        public DateTime SertifikaBitisT
        {
            get { return sertifikaBitisT; }
            set { sertifikaBitisT = value; }
        }

        /// <summary>
        /// Initialised to an empty string, so reading it before assignment yields "" rather than
        /// null.
        /// </summary>
        private String sertifikayiVerenKurum="";

        public String SertifikayiVerenKurum
        {
            get { return sertifikayiVerenKurum; }
            set { sertifikayiVerenKurum = value; }
        }

        private byte[] sertifikaKarttanID;

        public byte[] SertifikaKarttanID
        {
            get { return sertifikaKarttanID; }
            set { sertifikaKarttanID = value; }
        }
        private byte[] sertifikaKarttanLabel;

        public byte[] SertifikaKarttanLabel
        {
            get { return sertifikaKarttanLabel; }
            set { sertifikaKarttanLabel = value; }
        }

        /// <summary>
        /// Both of the last two string fields start with fixed preset values. Any code holding the
        /// instance can read or replace them.
        /// </summary>
        private String wsKullaniciAdi = "deneme";

        public String WsKullaniciAdi
        {
            get { return wsKullaniciAdi; }
            set { wsKullaniciAdi = value; }
        }
        private String wsSifre = "<WS_PASSWORD>";

        public String WsSifre
        {
            get { return wsSifre; }
            set { wsSifre = value; }
        }

    }
}
