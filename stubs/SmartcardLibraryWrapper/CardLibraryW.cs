// STAND-IN for the card makers' PKCS#11 wrapper (eTPKCS11.dll, akisp11.dll). There is no reader
// or card here: every reader is a virtual card file (SanalKart) and every change is saved to it.
// Return codes are PKCS#11 CKR_ values, 0 for success.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace SmartcardLibraryWrapper
{
    public static class CardLibraryW
    {
        const int CKR_OK = 0x00;
        const int CKR_SLOT_ID_INVALID = 0x03;
        const int CKR_OBJECT_HANDLE_INVALID = 0x82;
        const int CKR_PIN_INCORRECT = 0xA0;
        const int CKR_PIN_LOCKED = 0xA4;
        const int CKR_SESSION_HANDLE_INVALID = 0xB3;
        const int CKR_TOKEN_NOT_RECOGNIZED = 0xE1;
        const int CKR_USER_ALREADY_LOGGED_IN = 0x100;
        const int CKR_USER_NOT_LOGGED_IN = 0x101;
        const int CKR_CRYPTOKI_NOT_INITIALIZED = 0x190;
        const int CKR_CRYPTOKI_ALREADY_INITIALIZED = 0x191;

        const string KULLANICI = "kullanici";
        const string GUVENLIK_YETKILISI = "guvenlik";
        const int PIN_DENEME_HAKKI = 3;

        static string yukluKutuphane;
        static List<SanalKart> kartlar = new List<SanalKart>();
        static readonly Dictionary<int, int> oturumSayilari = new Dictionary<int, int>();
        static readonly Dictionary<int, string> girisler = new Dictionary<int, string>();
        static byte[] tokenSeriNo;
        static List<SanalSertifika> okunanSertifikalar = new List<SanalSertifika>();
        static List<SanalAnahtar> okunanAcikAnahtarlar = new List<SanalAnahtar>();
        static List<SanalAnahtar> okunanOzelAnahtarlar = new List<SanalAnahtar>();

        public static int initEnvironmentW(string kutuphane)
        {
            if (yukluKutuphane != null)
            {
                return CKR_CRYPTOKI_ALREADY_INITIALIZED;
            }
            yukluKutuphane = kutuphane;
            kartlar = SanalKart.KlasordekiKartlar();
            return CKR_OK;
        }

        public static int finalizeW()
        {
            if (yukluKutuphane == null)
            {
                return CKR_CRYPTOKI_NOT_INITIALIZED;
            }
            yukluKutuphane = null;
            oturumSayilari.Clear();
            girisler.Clear();
            okunanSertifikalar = new List<SanalSertifika>();
            okunanAcikAnahtarlar = new List<SanalAnahtar>();
            okunanOzelAnahtarlar = new List<SanalAnahtar>();
            return CKR_OK;
        }

        public static int getSlotCountW()
        {
            return yukluKutuphane == null ? 0 : kartlar.Count;
        }

        public static byte[] getSlotDescriptionW(int slot)
        {
            return slot >= 0 && slot < getSlotCountW() ? Encoding.UTF8.GetBytes(kartlar[slot].OkuyucuAdi) : null;
        }

        public static int openSessionW(int slot)
        {
            if (yukluKutuphane == null)
            {
                return CKR_CRYPTOKI_NOT_INITIALIZED;
            }
            if (slot < 0 || slot >= kartlar.Count)
            {
                return CKR_SLOT_ID_INVALID;
            }
            if (kartlar[slot].Kutuphane != yukluKutuphane)
            {
                return CKR_TOKEN_NOT_RECOGNIZED;
            }
            oturumSayilari[slot] = OturumSayisi(slot) + 1;
            return CKR_OK;
        }

        public static int closeSessionW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            oturumSayilari[slot]--;
            if (oturumSayilari[slot] == 0)
            {
                girisler.Remove(slot);
            }
            return CKR_OK;
        }

        public static int closeAllSessionsW()
        {
            if (yukluKutuphane == null)
            {
                return CKR_CRYPTOKI_NOT_INITIALIZED;
            }
            oturumSayilari.Clear();
            girisler.Clear();
            return CKR_OK;
        }

        public static int readTokenInfoW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            tokenSeriNo = Encoding.ASCII.GetBytes(kartlar[slot].SeriNo);
            return CKR_OK;
        }

        public static byte[] getTokenSerialNumberW()
        {
            return tokenSeriNo;
        }

        public static int loginW(int slot, string pin)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            if (girisler.ContainsKey(slot))
            {
                return CKR_USER_ALREADY_LOGGED_IN;
            }
            SanalKart kart = kartlar[slot];
            int sonuc = KullaniciPINKontrol(kart, pin);
            if (sonuc == CKR_OK)
            {
                girisler[slot] = KULLANICI;
            }
            return sonuc;
        }

        public static int loginAsSecurityOfficerW(int slot, string puk)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            if (girisler.ContainsKey(slot))
            {
                return CKR_USER_ALREADY_LOGGED_IN;
            }
            if (kartlar[slot].GuvenlikPIN != puk)
            {
                return CKR_PIN_INCORRECT;
            }
            girisler[slot] = GUVENLIK_YETKILISI;
            return CKR_OK;
        }

        public static int logoutW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            return girisler.Remove(slot) ? CKR_OK : CKR_USER_NOT_LOGGED_IN;
        }

        public static int changePINW(int slot, string eskiPIN, string yeniPIN)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            SanalKart kart = kartlar[slot];
            int sonuc = KullaniciPINKontrol(kart, eskiPIN);
            if (sonuc == CKR_OK)
            {
                kart.KullaniciPIN = yeniPIN;
                kart.Kaydet();
            }
            return sonuc;
        }

        public static int initUserPINW(int slot, string yeniPIN)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            if (!GirisVarmi(slot, GUVENLIK_YETKILISI))
            {
                return CKR_USER_NOT_LOGGED_IN;
            }
            SanalKart kart = kartlar[slot];
            kart.KullaniciPIN = yeniPIN;
            kart.HataliPINSayisi = 0;
            kart.Kaydet();
            return CKR_OK;
        }

        public static int readAllCertificatesW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            okunanSertifikalar = kartlar[slot].Sertifikalar.ToList();
            return CKR_OK;
        }

        public static int getCertificateCountW()
        {
            return okunanSertifikalar.Count;
        }

        public static byte[] getCertificateW(int index)
        {
            return index >= 0 && index < okunanSertifikalar.Count ? okunanSertifikalar[index].Der : null;
        }

        public static byte[] getCertificateIdW(int index)
        {
            return index >= 0 && index < okunanSertifikalar.Count ? okunanSertifikalar[index].Id : null;
        }

        public static int readAllRSAPublicKeysW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            okunanAcikAnahtarlar = kartlar[slot].Anahtarlar.ToList();
            return CKR_OK;
        }

        public static int getPublicKeyCountW()
        {
            return okunanAcikAnahtarlar.Count;
        }

        public static byte[] getPublicKeyModulusW(int index)
        {
            return index >= 0 && index < okunanAcikAnahtarlar.Count ? OzelAnahtar(okunanAcikAnahtarlar[index]).Modulus.ToByteArrayUnsigned() : null;
        }

        public static byte[] getPublicKeyPublicExponentW(int index)
        {
            return index >= 0 && index < okunanAcikAnahtarlar.Count ? OzelAnahtar(okunanAcikAnahtarlar[index]).PublicExponent.ToByteArrayUnsigned() : null;
        }

        public static byte[] getPublicKeyIdW(int index)
        {
            return index >= 0 && index < okunanAcikAnahtarlar.Count ? okunanAcikAnahtarlar[index].Id : null;
        }

        // Private keys are visible only after a user login, as on a card.
        public static int readAllRSAPrivateKeysW(int slot)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            okunanOzelAnahtarlar = GirisVarmi(slot, KULLANICI) ? kartlar[slot].Anahtarlar.ToList() : new List<SanalAnahtar>();
            return CKR_OK;
        }

        public static int getPrivateKeyCountW()
        {
            return okunanOzelAnahtarlar.Count;
        }

        public static byte[] getPrivateKeyIdW(int index)
        {
            return index >= 0 && index < okunanOzelAnahtarlar.Count ? okunanOzelAnahtarlar[index].Id : null;
        }

        public static int writeCertificateW(int slot, byte[] der, byte[] subject, byte[] issuer, byte[] seriNo, byte[] id, byte[] etiket)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            if (!GirisVarmi(slot, KULLANICI))
            {
                return CKR_USER_NOT_LOGGED_IN;
            }
            SanalKart kart = kartlar[slot];
            kart.Sertifikalar.Add(new SanalSertifika { Der = der, Id = id, Etiket = Encoding.UTF8.GetString(etiket) });
            kart.Kaydet();
            return CKR_OK;
        }

        public static int updateKeyPairIdAndLabelW(int slot, byte[] eskiId, byte[] yeniId, byte[] etiket)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            if (!GirisVarmi(slot, KULLANICI))
            {
                return CKR_USER_NOT_LOGGED_IN;
            }
            SanalKart kart = kartlar[slot];
            SanalAnahtar anahtar = kart.Anahtarlar.FirstOrDefault(a => a.Id.SequenceEqual(eskiId));
            if (anahtar == null)
            {
                return CKR_OBJECT_HANDLE_INVALID;
            }
            anahtar.Id = yeniId;
            anahtar.Etiket = Encoding.UTF8.GetString(etiket);
            kart.Kaydet();
            return CKR_OK;
        }

        public static int deleteCertificateWithIndexW(int slot, int index)
        {
            if (OturumSayisi(slot) == 0)
            {
                return CKR_SESSION_HANDLE_INVALID;
            }
            SanalKart kart = kartlar[slot];
            if (index < 0 || index >= kart.Sertifikalar.Count)
            {
                return CKR_OBJECT_HANDLE_INVALID;
            }
            kart.Sertifikalar.RemoveAt(index);
            kart.Kaydet();
            return CKR_OK;
        }

        // CKM_RSA_PKCS: PKCS#1 v1.5 type 1 padding over the DigestInfo given, by the private key
        // whose ID is the ID of the certificate at certIndex of the last certificate read.
        public static byte[] signUsingRSAW(int slot, int certIndex, byte[] veri)
        {
            if (OturumSayisi(slot) == 0 || !GirisVarmi(slot, KULLANICI) || certIndex < 0 || certIndex >= okunanSertifikalar.Count)
            {
                return null;
            }
            SanalAnahtar anahtar = kartlar[slot].Anahtarlar.FirstOrDefault(a => a.Id.SequenceEqual(okunanSertifikalar[certIndex].Id));
            if (anahtar == null)
            {
                return null;
            }
            Pkcs1Encoding imzalayici = new Pkcs1Encoding(new RsaEngine());
            imzalayici.Init(true, OzelAnahtar(anahtar));
            return imzalayici.ProcessBlock(veri, 0, veri.Length);
        }

        static int OturumSayisi(int slot)
        {
            int sayi;
            return oturumSayilari.TryGetValue(slot, out sayi) ? sayi : 0;
        }

        static bool GirisVarmi(int slot, string kim)
        {
            string giren;
            return girisler.TryGetValue(slot, out giren) && giren == kim;
        }

        // A wrong user PIN counts; after three the PIN is locked until initUserPINW.
        static int KullaniciPINKontrol(SanalKart kart, string pin)
        {
            if (kart.HataliPINSayisi >= PIN_DENEME_HAKKI)
            {
                return CKR_PIN_LOCKED;
            }
            if (kart.KullaniciPIN != pin)
            {
                kart.HataliPINSayisi++;
                kart.Kaydet();
                return kart.HataliPINSayisi >= PIN_DENEME_HAKKI ? CKR_PIN_LOCKED : CKR_PIN_INCORRECT;
            }
            if (kart.HataliPINSayisi != 0)
            {
                kart.HataliPINSayisi = 0;
                kart.Kaydet();
            }
            return CKR_OK;
        }

        static RsaPrivateCrtKeyParameters OzelAnahtar(SanalAnahtar anahtar)
        {
            return (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(anahtar.OzelAnahtar);
        }
    }
}
