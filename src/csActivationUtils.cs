/*
 * Derives six-character PIN and PUK activation codes from a card serial and the SHA-1 of a
 * certificate's public key. It turns such a code back into a six-digit PIN or PUK, and checks a
 * code against card data. Generation mixes powers of the serial and the thumbprint, reduces each
 * result mod 32 through alphanumTranslate, and places those three characters at positions 3, 5 and
 * 6 around three random ones. Verification recomputes the thumbprint from the certificate,
 * regenerates a code and compares only the derived positions. The PIN and PUK computations pack
 * the code's character codes into one integer and combine its square or cube with the thumbprint
 * mod one million. All methods are static and share no state, and every public method except
 * alphanumTranslate catches all exceptions and returns null or false.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Linq;

namespace TaltaFen
{
    class csActivationUtils
    {
        /// <summary>
        /// modulus 32 alma işlemine göre bigint sayıyı harfe çevirir.
        /// activation code üretilirken kullanılır.
        /// karakter kümesi I, O, 0 ve 1 içermez.
        /// </summary>
        /// <param name="input">bigint sayı</param>
        /// <returns>modulus 32 ye göre büyüklüğüne karşı gelen harf</returns>
        public static char alphanumTranslate(BigInteger input)
        {
            // Mod with a positive modulus gives 0 to 31 even for negative input, so the switch
            // needs no negative cases; e.g. 37 mod 32 = 5 gives 'F', and 32 gives 'A'.
            int kontrol = input.Mod(new BigInteger("32")).IntValue;
            char k;

            switch (kontrol)
            {
                case 0:
                    k = 'A';
                    break;
                case 1:
                    k = 'B';
                    break;
                case 2:
                    k = 'C';
                    break;
                case 3:
                    k = 'D';
                    break;
                case 4:
                    k = 'E';
                    break;
                case 5:
                    k = 'F';
                    break;
                case 6:
                    k = 'G';
                    break;
                case 7:
                    k = 'H';
                    break;
                case 8:
                    k = 'J';
                    break;
                case 9:
                    k = 'K';
                    break;
                case 10:
                    k = 'L';
                    break;
                case 11:
                    k = 'M';
                    break;
                case 12:
                    k = 'N';
                    break;
                case 13:
                    k = 'P';
                    break;
                case 14:
                    k = 'Q';
                    break;
                case 15:
                    k = 'R';
                    break;
                case 16:
                    k = 'S';
                    break;
                case 17:
                    k = 'T';
                    break;
                case 18:
                    k = 'U';
                    break;
                case 19:
                    k = 'V';
                    break;
                case 20:
                    k = 'W';
                    break;
                case 21:
                    k = 'X';
                    break;
                case 22:
                    k = 'Y';
                    break;
                case 23:
                    k = 'Z';
                    break;
                case 24:
                    k = '2';
                    break;
                case 25:
                    k = '3';
                    break;
                case 26:
                    k = '4';
                    break;
                case 27:
                    k = '5';
                    break;
                case 28:
                    k = '6';
                    break;
                case 29:
                    k = '7';
                    break;
                case 30:
                    k = '8';
                    break;
                // Only residue 31 reaches default, since Mod leaves nothing above 31.
                default:
                    k = '9';
                    break;
            }

            return k;
        }

        /// <summary>
        /// sertifikanın subject public key info alanının SHA1 özetini (public key thumbprint) hesaplar.
        /// </summary>
        /// <param name="certBytes">kişisel sertifika</param>
        /// <returns>public key thumbprint, hata olursa null</returns>
        public static BigInteger getPublicKeyThumbprintFromCertificate(byte[] certBytes)
        {
            try
            {
                // Malformed or empty certificate bytes end in the catch below, so the caller gets
                // null rather than an exception.
                X509CertificateParser xcp = new X509CertificateParser();
                X509Certificate cert = xcp.ReadCertificate(certBytes);
                // Hashing the DER of the rebuilt SubjectPublicKeyInfo makes the value depend only
                // on the public key, not on the rest of the certificate.
                byte[] encodeSubjectPublicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(cert.GetPublicKey()).GetDerEncoded();
                Sha1Digest sha1digest = new Sha1Digest();
                sha1digest.BlockUpdate(encodeSubjectPublicKeyInfo, 0, encodeSubjectPublicKeyInfo.Length);
                byte[] hashBytes = new byte[sha1digest.GetDigestSize()];
                sha1digest.DoFinal(hashBytes, 0);
                // Sign 1 reads the 20 digest bytes as an unsigned big-endian number, so a set high
                // bit in the first byte does not make the value negative.
                return new BigInteger(1, hashBytes);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// PIN için 6 karakterlik activation code üretir.
        /// 3., 5. ve 6. karakterler card serial ve public key thumbprint bilgisinden,
        /// 1., 2. ve 4. karakterler ise rastgele üretilir.
        /// </summary>
        /// <param name="cardSerialBytes">card serial bilgisi</param>
        /// <param name="thumbprintBytes">sertifikadan alınan public key thumbprint</param>
        /// <returns>activation code, hata olursa null</returns>
        public static string generatePINActivationCode(byte[] cardSerialBytes, byte[] thumbprintBytes)
        {
            try
            {

                // Both inputs are read as unsigned big-endian integers, so a leading zero byte,
                // such as one ToByteArray may add in the verify methods, leaves the value
                // unchanged.
                BigInteger thumbprintCertPublicKeyInfo = new BigInteger(1, thumbprintBytes);
                BigInteger cardSerial = new BigInteger(1, cardSerialBytes);

                // With s the serial and t the thumbprint, the derived values are s²+t, s³+t² and
                // s⁵+t³; e.g. s=1, t=2 gives 3, 5 and 9, which map to 'D', 'F' and 'K'.
                BigInteger ticket1 = cardSerial.Pow(2).Add(thumbprintCertPublicKeyInfo);
                BigInteger ticket2 = thumbprintCertPublicKeyInfo.Pow(2);
                BigInteger ticket3 = cardSerial.Pow(3).Add(ticket2);
                BigInteger ticket4 = thumbprintCertPublicKeyInfo.Pow(3);
                BigInteger ticket5 = cardSerial.Pow(5).Add(ticket4);

                // Only each value mod 32 survives, so these three characters depend only on the
                // lowest five bits of the serial and of the thumbprint.
                char kod2 = alphanumTranslate(ticket1);
                char kod3 = alphanumTranslate(ticket3);
                char kod4 = alphanumTranslate(ticket5);

                // A 5-bit random number lies in 0 to 31, so each random character is drawn evenly
                // from all 32 symbols.
                BigInteger r7 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());
                BigInteger r8 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());
                BigInteger r9 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());

                char kod1 = alphanumTranslate(r7);
                char kod5 = alphanumTranslate(r8);
                char kod6 = alphanumTranslate(r9);

                // This order puts the derived characters at indices 2, 4 and 5, the only ones the
                // verify methods compare; with s=1, t=2 the code reads ??D?FK, where ? is random.
                return string.Concat(kod1, kod5, kod2, kod6, kod3, kod4);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 6 karakterlik activation code ve kart sertifikasından 6 haneli PIN hesaplar.
        /// </summary>
        /// <param name="acode">activation code</param>
        /// <param name="certBytes">kartın kendi sertifikası</param>
        /// <returns>hesaplanan PIN, activation code 6 karakter değilse veya hata olursa null</returns>
        public static string computePINFromActivationCode(string acode, byte[] certBytes)
        {
            try
            {
                // A null code throws on Length and is caught, so it also yields null.
                if (acode.Length != 6)
                {
                    return null;
                }

                //thumbprint bilgisi gerekli idi farklı olabileceği için
                //public key info tekrar hesaplandı
                BigInteger thumbprintCertPublicKeyInfo = getPublicKeyThumbprintFromCertificate(certBytes);

                BigInteger ticket3 = new BigInteger("0");
                BigInteger byteOfActivationCode;
                int expOfByte;
                BigInteger twoExpOfByte;

                // Packs the six UTF-16 character codes big-endian, one byte each, the first
                // character times 2^40 and the last times 1; e.g. "AAAAAA" gives 0x414141414141,
                // since 'A' is 65.
                for (int i = 0; i < acode.Length; i++)
                {
                    int charOfActivationCode = acode[i];
                    // The int code goes through its decimal text, so 'A' becomes the number 65,
                    // not a digit character.
                    byteOfActivationCode = new BigInteger(charOfActivationCode.ToString());
                    expOfByte = (5 - i) * 8;
                    twoExpOfByte = BigInteger.Two.Pow(expOfByte);
                    ticket3 = ticket3.Add(byteOfActivationCode.Multiply(twoExpOfByte));
                }

                //PIN işlemleri
                BigInteger sixZeros = new BigInteger("1000000");
                // PIN = (packed² + thumbprint) mod 1,000,000; all six characters count, including
                // the random ones, while the card serial plays no part.
                string PIN = ticket3.Pow(2).Add(thumbprintCertPublicKeyInfo).Mod(sixZeros).ToString(10);

                // The remainder can have fewer than six digits, e.g. 4213, which the loop pads to
                // 004213; len is read before the loop, so exactly 6 − len zeros are added.
                int len = PIN.Length;
                if (len < 6)
                {
                    for (int i = 0; i < 6 - len; i++)
                    {
                        PIN = '0' + PIN;
                    }
                }

                return PIN;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 6 karakterlik activation code ve kart sertifikasından 6 haneli PUK hesaplar.
        /// </summary>
        /// <param name="acode">activation code</param>
        /// <param name="certBytes">kartın kendi sertifikası</param>
        /// <returns>hesaplanan PUK, activation code 6 karakter değilse veya hata olursa null</returns>
        public static string computePUKFromActivationCode(string acode, byte[] certBytes)
        {
            try
            {
                // Same length rule and null handling as computePINFromActivationCode.
                if (acode.Length != 6)
                {
                    return null;
                }

                //thumbprint bilgisi gerekli idi farklı olabileceği için
                //public key info tekrar hesaplandı
                BigInteger thumbprintCertPublicKeyInfo = getPublicKeyThumbprintFromCertificate(certBytes);

                BigInteger ticket3 = new BigInteger("0");
                BigInteger byteOfActivationCode;
                int expOfByte;
                BigInteger twoExpOfByte;

                for (int i = 0; i < acode.Length; i++)
                {
                    int charOfActivationCode = acode[i];
                    byteOfActivationCode = new BigInteger(charOfActivationCode.ToString());
                    expOfByte = (5 - i) * 8;
                    twoExpOfByte = BigInteger.Two.Pow(expOfByte);
                    // Same big-endian packing as for the PIN, so a code maps to the same integer
                    // in both methods.
                    ticket3 = ticket3.Add(byteOfActivationCode.Multiply(twoExpOfByte));
                }

                //PUK işlemleri
                BigInteger sixZeros = new BigInteger("1000000");
                // PUK = (packed³ + thumbprint) mod 1,000,000, the cube taking the place of the
                // PIN's square.
                string PUK = ticket3.Pow(3).Add(thumbprintCertPublicKeyInfo).Mod(sixZeros).ToString(10);


                // Padded to six digits the same way as the PIN.
                int len = PUK.Length;
                if (len < 6)
                {
                    for (int i = 0; i < 6 - len; i++)
                    {
                        PUK = '0' + PUK;
                    }
                }

                return PUK;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// PUK için 6 karakterlik activation code üretir.
        /// 3., 5. ve 6. karakterler public key thumbprint ve card serial bilgisinden,
        /// 1., 2. ve 4. karakterler ise rastgele üretilir.
        /// </summary>
        /// <param name="cardSerialBytes">card serial no</param>
        /// <param name="thumbprintBytes">public key thumbprint</param>
        /// <returns>activation code, hata olursa null</returns>
        public static string generatePUKActivationCode(byte[] cardSerialBytes, byte[] thumbprintBytes)
        {
            try
            {
                BigInteger thumbprintCertPublicKeyInfo = new BigInteger(1, thumbprintBytes);
                BigInteger cardSerial = new BigInteger(1, cardSerialBytes);

                // Serial and thumbprint swap roles compared with the PIN code: t²+s, t³+s², t⁵+s³;
                // with s=1, t=2 that is 5, 9 and 33, giving 'F', 'K' and 'B'.
                BigInteger ticket1 = thumbprintCertPublicKeyInfo.Pow(2).Add(cardSerial);
                BigInteger ticket2 = cardSerial.Pow(2);
                BigInteger ticket3 = thumbprintCertPublicKeyInfo.Pow(3).Add(ticket2);
                BigInteger ticket4 = cardSerial.Pow(3);
                BigInteger ticket5 = thumbprintCertPublicKeyInfo.Pow(5).Add(ticket4);

                char kod2 = alphanumTranslate(ticket1);
                char kod3 = alphanumTranslate(ticket3);
                char kod4 = alphanumTranslate(ticket5);

                // These random characters fill indices 0, 1 and 3, which verification ignores.
                BigInteger r1 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());
                BigInteger r2 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());
                BigInteger r3 = new BigInteger(5, new Org.BouncyCastle.Security.SecureRandom());

                char kod1 = alphanumTranslate(r1);
                char kod5 = alphanumTranslate(r2);
                char kod6 = alphanumTranslate(r3);

                // Same layout as the PIN code, so derived characters sit at indices 2, 4 and 5.
                return string.Concat(kod1, kod5, kod2, kod6, kod3, kod4);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// PIN activation code'unu kart bilgileri ile doğrular.
        /// kart bilgilerinden üretilen activation code ile 3., 5. ve 6. karakterler karşılaştırılır.
        /// </summary>
        /// <param name="acode">activation code</param>
        /// <param name="cardSerialBytes">card serial bilgisi</param>
        /// <param name="certBytes">kartın kendi sertifikası</param>
        /// <returns>doğrulma sonucu</returns>
        public static bool verifyPINActivationCode(string acode, byte[] cardSerialBytes, byte[] certBytes)
        {
            try
            {
                // If the certificate cannot be read the thumbprint is null and calling ToByteArray
                // throws, which the catch turns into false.
                byte[] thumbprintBytes = getPublicKeyThumbprintFromCertificate(certBytes).ToByteArray();

                // Regeneration draws fresh random characters, so only the derived indices can
                // match the supplied code.
                string gerçekActivationCode = generatePINActivationCode(cardSerialBytes, thumbprintBytes);

                // A code shorter than six characters throws on indexing and yields false, while a
                // longer one is not rejected for its length.
                if (acode[2] == gerçekActivationCode[2] &&
                        acode[4] == gerçekActivationCode[4] &&
                        acode[5] == gerçekActivationCode[5])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// PUK activation code'unu kart bilgileri ile doğrular.
        /// kart bilgilerinden üretilen activation code ile 3., 5. ve 6. karakterler karşılaştırılır.
        /// </summary>
        /// <param name="acode">activation code</param>
        /// <param name="cardSerialBytes">card serial bilgisi</param>
        /// <param name="certBytes">kartın kendi sertifikası</param>
        /// <returns>doğrulma sonucu</returns>
        public static bool verifyPUKActivationCode(string acode, byte[] cardSerialBytes, byte[] certBytes)
        {
            try
            {
                // Same thumbprint step as verifyPINActivationCode; an unreadable certificate ends
                // in false.
                byte[] thumbprintBytes = getPublicKeyThumbprintFromCertificate(certBytes).ToByteArray();

                // Regenerated with the PUK formulas, so a PIN activation code will not generally
                // pass here.
                string gerçekActivationCode = generatePUKActivationCode(cardSerialBytes, thumbprintBytes);

                // Same three positions and the same length behaviour as the PIN check.
                if (acode[2] == gerçekActivationCode[2] &&
                        acode[4] == gerçekActivationCode[4] &&
                        acode[5] == gerçekActivationCode[5])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
