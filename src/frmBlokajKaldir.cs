/*
 * Unblocks a smart card's user PIN in two button-driven steps that share one open card session.
 * The first step sends the SMS code, the token serial and, when the card's certificate yields one,
 * the holder's serial number to pukSeedAl, checks the returned activation code, derives the PUK
 * from it and logs in as security officer, which enables the PIN panel. The second step sets the
 * new PIN, logs in with it, makes sure the certificate returned by the service is on the card,
 * then reports the activation to the service. Fields set in the first step (PukDeger,
 * certBytesFromPUKSeedAlService, tokenSerialBytes) carry the data into the second. Most failures
 * after the security-officer login clear the PIN boxes and log back in as security officer, so the
 * second step can be retried without repeating the first.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using TaltaFen.PALMAWS;
using SmartcardLibraryWrapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;


namespace TaltaFen
{
    public partial class frmBlokajKaldir : Form
    {

        /// <summary>
        /// Supplies the card DLL name, the service binding, endpoint and credentials, and the PIN
        /// validation helpers; FormClosing hands control back to it through formKapanirken.
        /// </summary>
        csKontrollerSinifi kontrollerSinObj;
        public SertifikaAktivasyonClient wsClient;
        /// <summary>
        /// Raw token serial read in the first step; the second step decodes it again as UTF-8 and
        /// upper-cases it for the activation report.
        /// </summary>
        byte[] tokenSerialBytes;
        /// <summary>
        /// Passed as the first argument to every CardLibraryW call that takes one; set by the
        /// constructor and by both setters.
        /// </summary>
        int indexDegisken = 0;
        /// <summary>
        /// DER certificate returned by pukSeedAl; used to check the activation code and derive the
        /// PUK, compared byte for byte with the card's certificates, and written to the card when
        /// absent.
        /// </summary>
        byte[] certBytesFromPUKSeedAlService = null;
        string pukAktivasyonDeger;
        X509Certificate certFromService;
        /// <summary>
        /// Set true when a card certificate equals the service certificate byte for byte; while
        /// true, the write, key-linking and signing test are skipped.
        /// </summary>
        Boolean sertifikaMevcut = false;
        const string OID_SHA256 = "2.16.840.1.101.3.4.2.1";
        /// <summary>
        /// PUK derived from the activation code; the security-officer login in btn_KontrolEt_Click
        /// and in tekrarLoginAsSecurityOfficer both use it, so it must be set before either runs.
        /// </summary>
        public string PukDeger { get; set; } = null;
        /// <summary>
        /// Accepts one or more ASCII digits only, so empty text and any whitespace fail; once a PIN
        /// passes, the later Trim calls cannot change it.
        /// </summary>
        readonly Regex regModel = new Regex(@"^[0-9]+$");
        string tckNo;
        public string ekranKodu = "BK";
        /// <summary>
        /// Certificate found at card index 0 in the first step, and the subject serialNumber value
        /// taken from it.
        /// </summary>
        X509Certificate certON;
        String tcON;

        /// <summary>
        /// Stores the index used for all card calls and the shared helper object; no card access
        /// happens until a button is clicked.
        /// </summary>
        public frmBlokajKaldir(int okuyucuIndexi, csKontrollerSinifi kontrollerSinNes)
        {
            InitializeComponent();
            indexDegisken = okuyucuIndexi;
            kontrollerSinObj = kontrollerSinNes;
        }
        private void frmBlokajKaldır_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
            lbl_Acıklama.Text = "Güvenliğiniz açısından PIN " + Environment.NewLine + "kodunuz sadece rakamlardan" + Environment.NewLine + "oluşan en az 4 ve en fazla 9" + Environment.NewLine + "karakterden oluşmalıdır.";
            lbl_Acıklama2.Text = "Telefonunuza SMS ile gönderilmiş olan onay kodunu giriniz.";
            // The PIN panel and its help text stay disabled until the security-officer login in
            // btn_KontrolEt_Click succeeds.
            groupBox1.Enabled = false;
            groupBox4.Enabled = false;
        }

        /// <summary>
        /// First step: reads the card's identity, exchanges the SMS code for an activation code and
        /// certificate, derives the PUK and logs in as security officer. On success the session is
        /// left open and logged in, which btn_PINDegistir_Click relies on.
        /// </summary>
        private void btn_KontrolEt_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.AppStarting;
            // Only exact empty text is rejected here; a code of spaces passes and is sent trimmed,
            // as an empty string.
            if (txt_SMSKontrolKodu.Text == string.Empty)
            {
                MessageBox.Show("SMS onay kodu boş bırakılamaz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {

                kontrollerSinObj.InitEnvirKontrolOpenSession(indexDegisken);

                int openSessionReturnCode = CardLibraryW.openSessionW(indexDegisken);
                if (openSessionReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Karta oturum acilamadi. Lütfen kontrol ediniz. Hata Kodu : " + openSessionReturnCode, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                Boolean kartiTanimaDurumu = false;
                // For the DLL named in this check the certificate list is not re-read before index
                // 0 is fetched.
                if (!kontrollerSinObj.firmaDLL.Equals("eTPKCS11.dll"))//beyaztoken icin bu if'e girmeyecek
                {
                    CardLibraryW.readAllCertificatesW(indexDegisken);
                }

                // A null result or a certificate without a subject serialNumber leaves
                // kartiTanimaDurumu false, so "-" is sent in place of the holder number.
                byte[] mevcutSertBytes = CardLibraryW.getCertificateW(0);
                if (mevcutSertBytes != null)
                {
                    Org.BouncyCastle.X509.X509CertificateParser parser = new Org.BouncyCastle.X509.X509CertificateParser();
                    certON = parser.ReadCertificate(mevcutSertBytes);
                    IList serialNumList = certON.SubjectDN.GetValueList(new DerObjectIdentifier("2.5.4.5"));
                    if (serialNumList == null || serialNumList.Count == 0)
                    {
                        kartiTanimaDurumu = false;
                    }
                    else
                    {
                        tcON = serialNumList[0].ToString();
                        kartiTanimaDurumu = true;
                    }
                }
                else
                {
                    kartiTanimaDurumu = false;
                }

                int readCardSerialNumberReturnCode = CardLibraryW.readTokenInfoW(indexDegisken);
                if (readCardSerialNumberReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Kart seri numarası okunamamıştır." + "Hata kodu : " + readCardSerialNumberReturnCode, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                tokenSerialBytes = CardLibraryW.getTokenSerialNumberW();
                // The serial is read as text and parsed as hexadecimal, so "01AF" becomes 431;
                // text with a non-hex character makes the constructor throw and ends in the catch
                // below.
                string tokenSerialStr = Encoding.UTF8.GetString(tokenSerialBytes);
                Org.BouncyCastle.Math.BigInteger sicilNoInteger = new Org.BouncyCastle.Math.BigInteger(tokenSerialStr, 16);

                //aktivasyon bloke kaldırma

                wsClient = new SertifikaAktivasyonClient(kontrollerSinObj.bindingAktivBlok, kontrollerSinObj.endPointAktivBlok);
                platanResponse pukSeedAlServiceResponse;
                if (kartiTanimaDurumu)
                {
                    pukSeedAlServiceResponse = wsClient.pukSeedAl(kontrollerSinObj.PalmaWsKullaniciAdi, kontrollerSinObj.PalmaWsParola, tcON, "-", tokenSerialStr, txt_SMSKontrolKodu.Text.Trim());
                }
                else
                {
                    pukSeedAlServiceResponse = wsClient.pukSeedAl(kontrollerSinObj.PalmaWsKullaniciAdi, kontrollerSinObj.PalmaWsParola, "-", "-", tokenSerialStr, txt_SMSKontrolKodu.Text.Trim());
                }
                // A non-null exVal marks a service-side error; its code is shown with an "S-"
                // prefix and the session is closed.
                if (pukSeedAlServiceResponse.exVal != null)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Hata kodu: S-" + pukSeedAlServiceResponse.exVal.hataKodu + Environment.NewLine + "Hata : " + pukSeedAlServiceResponse.exVal.hataMesaji.ToString(), "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                pukAktivasyonDeger = pukSeedAlServiceResponse.strVal;
                certBytesFromPUKSeedAlService = (byte[])pukSeedAlServiceResponse.objVal;
                // ToByteArray gives the signed big-endian form, so 431 becomes {0x01, 0xAF}, while
                // a value whose top bit is set gains a leading zero byte, e.g. 0xAF becomes {0x00,
                // 0xAF}.
                if (!csActivationUtils.verifyPUKActivationCode(pukAktivasyonDeger, sicilNoInteger.ToByteArray(), certBytesFromPUKSeedAlService))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Karta yetkili erişim gerçekleştirilemedi.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                PukDeger = csActivationUtils.computePUKFromActivationCode(pukAktivasyonDeger, certBytesFromPUKSeedAlService);
                // For this DLL the PUK passed to the login is the derived value with eighteen '0'
                // characters prepended.
                if (kontrollerSinObj.firmaDLL.Equals("eTPKCS11.dll"))
                {
                    PukDeger = "000000000000000000" + PukDeger;
                }

                // This login is what allows initUserPINW in the second step; it is not logged out
                // on success.
                int loginReturnCode = CardLibraryW.loginAsSecurityOfficerW(indexDegisken, PukDeger);
                if (loginReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Yetkilendirme erişimi başarısız! Hata kodu : " + loginReturnCode + Environment.NewLine + "Lütfen JALTEDOR çağrı merkezini bilgilendiriniz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                Cursor.Current = Cursors.Default;
                groupBox1.Enabled = true;
                groupBox4.Enabled = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Sunucu bağlantısı veya karta ulaşımda hata", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                CardLibraryW.closeSessionW(indexDegisken);
            }
        }

        /// <summary>
        /// Second step: validates and sets the new PIN, logs in as the user, makes sure the service
        /// certificate is on the card linked to its key pair, proves the key pair with a test
        /// signature, then reports the activation. Needs the security-officer session left by
        /// btn_KontrolEt_Click.
        /// </summary>
        private void btn_PINDegistir_Click(object sender, EventArgs e)
        {
            //PIN boşmu?
            if (!kontrollerSinObj.TextBoxSifreKontBosmu(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                return;
            }
            //Sayı mı?
            if (!regModel.IsMatch(txt_YeniPIN.Text) || !regModel.IsMatch(txt_YeniPINTekrar.Text))
            {
                MessageBox.Show("PIN sadece rakamlardan oluşmalıdır!", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //Karakter Uzunlukları doğru mu?
            if (!kontrollerSinObj.TextBoxSifreKontUznlk(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                return;
            }
            //PIN iki kere girildimi onay kontrolu
            if (!kontrollerSinObj.TextBoxSifreKontOnay(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.AppStarting;
                // Trim has no effect here because the regex has already rejected whitespace, so
                // the PIN stored and the one used for loginW below are the same.
                int initUserPassReturnCode = CardLibraryW.initUserPINW(indexDegisken, txt_YeniPIN.Text.Trim());
                if (initUserPassReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Yeni PIN belirleme işleminde hata oluştu. Hata kodu : " + initUserPassReturnCode, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    PINGiristemizle();
                    return;
                }
                // Logging out of the security-officer session and logging in with the new PIN
                // confirms that the PIN works before any certificate is written.
                int logoutReturnCode = CardLibraryW.logoutW(indexDegisken);
                if (logoutReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("PIN belirleme işlemi başa döndürülüyor. Hata kodu : " + logoutReturnCode + Environment.NewLine + "Lütfen tekrar deneyiniz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    PINGiristemizle();
                    // Re-establishes the security-officer login with PukDeger so that pressing the
                    // button again can repeat the PIN setting.
                    tekrarLoginAsSecurityOfficer();
                    return;
                }
                int loginReturnCode = CardLibraryW.loginW(indexDegisken, txt_YeniPIN.Text);
                if (loginReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("PIN belirleme işlemini tekrar ediniz. Hata kodu : " + loginReturnCode, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    PINGiristemizle();
                    tekrarLoginAsSecurityOfficer();
                    return;
                }

                Org.BouncyCastle.X509.X509CertificateParser parser = new Org.BouncyCastle.X509.X509CertificateParser();
                // The cast on the public key below throws for a non-RSA certificate, which ends in
                // the general catch.
                certFromService = parser.ReadCertificate(certBytesFromPUKSeedAlService);

                Byte[] subjectBytes = certFromService.SubjectDN.GetDerEncoded();
                Byte[] issuerBytes = certFromService.IssuerDN.GetDerEncoded();
                Byte[] serialNumberBytes = certFromService.SerialNumber.ToByteArray();
                RsaKeyParameters publicKey = (RsaKeyParameters)certFromService.GetPublicKey();
                Org.BouncyCastle.Math.BigInteger modulus = publicKey.Modulus;
                Org.BouncyCastle.Math.BigInteger exponent = publicKey.Exponent;

                int readAllRSAPublicKeysReturnCode = CardLibraryW.readAllRSAPublicKeysW(indexDegisken);
                if (readAllRSAPublicKeysReturnCode != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Açık anahtar okunurken hata oluştu. Lütfen kontrol ediniz. Hata Kodu : " + readAllRSAPublicKeysReturnCode, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PINGiristemizle();
                    tekrarLoginAsSecurityOfficer();
                    return;
                }

                //PUK ile gelen sertifikanin kart uzerinde olup olmadigina bakilir.Eger kartta sertifika varsa ve gelen sertifika ile eslemiyorsa kart eski bir sertifikadir.Karta gelen sertifika yazilir.
                int readAllCertificatesReturnCode = CardLibraryW.readAllCertificatesW(indexDegisken);
                // Certificates are compared only when the read succeeds; a failed read leaves
                // sertifikaMevcut unchanged and so the write path runs.
                if (readAllCertificatesReturnCode == 0)
                {
                    int token_certCount = CardLibraryW.getCertificateCountW();
                    for (int j = 0; j < token_certCount; j++)
                    {
                        byte[] cerB = CardLibraryW.getCertificateW(j);
                        if (cerB == null)
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show("Karttan sertifika okunurken hata oluştu. Lütfen tekrar deneyiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            PINGiristemizle();
                            tekrarLoginAsSecurityOfficer();
                            return;
                        }
                        if (certBytesFromPUKSeedAlService.SequenceEqual(cerB))
                        {
                            sertifikaMevcut = true;
                        }
                    }
                }
                if (!sertifikaMevcut)
                {
                    // The card ID is the SHA-1 of the issuer DER followed by the subject DER (20
                    // bytes), passed through idByteZeroAdding; the same ID later labels the
                    // certificate and the key pair and is used to find the certificate again.
                    byte[] buffer = new byte[issuerBytes.Length + subjectBytes.Length];
                    System.Buffer.BlockCopy(issuerBytes, 0, buffer, 0, issuerBytes.Length);
                    System.Buffer.BlockCopy(subjectBytes, 0, buffer, issuerBytes.Length, subjectBytes.Length);
                    Sha1Digest sha1 = new Sha1Digest();
                    sha1.BlockUpdate(buffer, 0, buffer.Length);
                    byte[] digest = new byte[sha1.GetDigestSize()];
                    sha1.DoFinal(digest, 0);
                    Byte[] issuerFid = kontrollerSinObj.idByteZeroAdding(digest);

                    int pubKeyCount = CardLibraryW.getPublicKeyCountW();
                    byte[] pubKeyCardID = null;
                    Boolean kartaEslestiMi = false;
                    for (int i = 0; i < pubKeyCount; i++)
                    {
                        byte[] modulusCardBytes = CardLibraryW.getPublicKeyModulusW(i);
                        // Sign 1 reads the card's bytes as an unsigned magnitude; without it a
                        // modulus whose first byte has the top bit set would be negative and never
                        // equal the certificate's modulus.
                        Org.BouncyCastle.Math.BigInteger modulusCard = new Org.BouncyCastle.Math.BigInteger(1, modulusCardBytes);
                        byte[] exponentCardBytes = CardLibraryW.getPublicKeyPublicExponentW(i);
                        Org.BouncyCastle.Math.BigInteger exponentCard = new Org.BouncyCastle.Math.BigInteger(1, exponentCardBytes);
                        // The first public key whose modulus and exponent both match the
                        // certificate is taken, and its card ID is kept for the private-key
                        // search.
                        if (modulus.CompareTo(modulusCard) == 0 && exponent.CompareTo(exponentCard) == 0)
                        {
                            pubKeyCardID = CardLibraryW.getPublicKeyIdW(i);
                            kartaEslestiMi = true;
                            break;
                        }
                    }
                    if (!kartaEslestiMi)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Sertifikayla eşlenik açık anahtar kartta bulunamadı. Lütfen kontrol ediniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    int readAllRSAPrivateKeysReturnCode = CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                    // A result of 144 gets one plain retry; if it repeats and the DLL is the one
                    // named, the library is reinitialised via kapatVeTekrarAc before a third read.
                    if (readAllRSAPrivateKeysReturnCode == 144)
                    {
                        readAllRSAPrivateKeysReturnCode = CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                        if ((readAllRSAPrivateKeysReturnCode == 144) && kontrollerSinObj.firmaDLL.Equals("eTPKCS11.dll"))
                        {
                            kapatVeTekrarAc();
                            readAllRSAPrivateKeysReturnCode = CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                        }
                    }
                    if (readAllRSAPrivateKeysReturnCode != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Karttan gizli anahtar okunamadı. Hata kodu :" + readAllRSAPrivateKeysReturnCode, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    int privKeyCount = CardLibraryW.getPrivateKeyCountW();
                    Boolean kartaEslestiPrivKey = false;
                    // The private key belongs to the certificate when its ID equals the ID of the
                    // matching public key.
                    for (int i = 0; i < privKeyCount; i++)
                    {
                        byte[] privKeyID = CardLibraryW.getPrivateKeyIdW(i);
                        if (pubKeyCardID.SequenceEqual(privKeyID))
                        {
                            kartaEslestiPrivKey = true;
                            break;
                        }
                    }
                    if (!kartaEslestiPrivKey)
                    {
                        MessageBox.Show("Sertifikayla eşlenik gizli anahtar kartta bulunamadı. Lütfen kontrol ediniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    string subjectName = (string)certFromService.SubjectDN.GetValueList(new DerObjectIdentifier("2.5.4.3"))[0];
                    Byte[] subjectNameBytes = System.Text.Encoding.UTF8.GetBytes(subjectName);

                    int writeCertificateReturnCode = CardLibraryW.writeCertificateW(indexDegisken, certBytesFromPUKSeedAlService, subjectBytes, issuerBytes, serialNumberBytes, issuerFid, subjectNameBytes);
                    Console.WriteLine("---------------------------");
                    if (writeCertificateReturnCode != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Kartınıza sertifika yazılamadı. Hata Kodu:" + writeCertificateReturnCode, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    // Gives the key pair the same ID and label as the written certificate; if this
                    // fails the certificate just written is deleted, so a retry starts without it.
                    int updateKeyPairIdAndLabelReturnCode = CardLibraryW.updateKeyPairIdAndLabelW(indexDegisken, pubKeyCardID, issuerFid, subjectNameBytes);
                    if (updateKeyPairIdAndLabelReturnCode != 0)
                    {
                        int deleteCert = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, kontrollerSinObj.kartSertifikaIndexiBul(indexDegisken, certBytesFromPUKSeedAlService));
                        Cursor.Current = Cursors.Default;
                        if (deleteCert != 0)
                        {
                            MessageBox.Show("Anahtar çifti güncellenmesinde, sertifika bilgileri uygun şekilde silinemedi. : " + deleteCert, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show("Kartın anahtar çifti güncellenmesinde hata oluştu : " + updateKeyPairIdAndLabelReturnCode + Environment.NewLine + "Lütfen tekrar deneyiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    // The list is read again so that the newly written certificate can be located
                    // by index.
                    int readAllCertificatesReturnCode2 = CardLibraryW.readAllCertificatesW(indexDegisken);

                    if (readAllCertificatesReturnCode2 != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Kartınıza yazılan sertifika okunamadı :" + readAllCertificatesReturnCode2, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }
                    //KARTTAKI pubkey INDEXI VE sifreleme islemi

                    int readCertCount = CardLibraryW.getCertificateCountW();
                    int cardCertIndex = -1;
                    // With a single certificate on the card index 0 is used without checking its
                    // ID; otherwise the first certificate whose ID equals issuerFid is chosen.
                    if (readCertCount == 1)
                    {
                        cardCertIndex = 0;
                    }
                    else
                    {
                        for (int i = 0; i < readCertCount; i++)
                        {
                            if (CardLibraryW.getCertificateIdW(i).SequenceEqual(issuerFid))
                            {
                                cardCertIndex = i;
                                break;
                            }
                        }
                    }
                    if (cardCertIndex == -1)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Karta yazılan sertifikada hata oluştu." + Environment.NewLine + "Lütfen çağrı merkezini bilgilendiriniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                    // Builds a DER DigestInfo of the SHA-256 of the fixed bytes {1, 2, 3, 4, 5};
                    // the card signs this structure directly.
                    AlgorithmIdentifier digestAlgID = new AlgorithmIdentifier(new DerObjectIdentifier(OID_SHA256), DerNull.Instance);
                    byte[] ToBeSigned = new byte[] { 1, 2, 3, 4, 5 };
                    IDigest digest2 = new Sha256Digest();
                    digest2.BlockUpdate(ToBeSigned, 0, ToBeSigned.Length);
                    byte[] mDigest = new byte[digest2.GetDigestSize()];
                    digest2.DoFinal(mDigest, 0);
                    byte[] toSign;

                    DigestInfo di;
                    di = new DigestInfo(digestAlgID, mDigest);
                    toSign = di.GetDerEncoded();

                    // The session is closed and rebuilt in user mode with the new PIN, and all
                    // lists are re-read, before signing; these return codes are not checked.
                    CardLibraryW.logoutW(indexDegisken);
                    CardLibraryW.closeAllSessionsW();

                    CardLibraryW.openSessionW(indexDegisken);
                    CardLibraryW.readAllCertificatesW(indexDegisken);
                    CardLibraryW.readAllRSAPublicKeysW(indexDegisken);
                    CardLibraryW.loginW(indexDegisken, txt_YeniPIN.Text);
                    CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                    // The certificate index found above is what selects the signing key; a null
                    // result deletes that certificate.
                    byte[] sig = CardLibraryW.signUsingRSAW(indexDegisken, cardCertIndex, toSign);
                    if (sig == null)
                    {
                        int deleteCert = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, cardCertIndex);
                        Cursor.Current = Cursors.Default;
                        if (deleteCert != 0)
                        {
                            MessageBox.Show("Karttaki sertifika, silme testinde başarısız oldu. Hata kodu : " + deleteCert + Environment.NewLine + "Lütfen çağrı merkezine haber veriniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show("Kart veri kontrolü başarısız oldu. " + Environment.NewLine + "Lütfen \"Değiştir\" işlemini tekrar deneyiniz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }
                    // RsaDigestSigner recomputes the SHA-256 of the same bytes and checks the
                    // signature with the service certificate's public key, so it passes only when
                    // the card's private key pairs with that certificate.
                    digest2.Reset();
                    RsaDigestSigner verifier = new RsaDigestSigner(digest2);
                    verifier.Init(false, certFromService.GetPublicKey());
                    verifier.BlockUpdate(ToBeSigned, 0, ToBeSigned.Length);
                    bool dogruMu = verifier.VerifySignature(sig);
                    if (!dogruMu)
                    {
                        // A failed check deletes the written certificate so the next attempt
                        // writes it again.
                        int deleteCert = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, cardCertIndex);
                        Cursor.Current = Cursors.Default;
                        if (deleteCert != 0)
                        {
                            MessageBox.Show("Karttaki sertifika anahtar çifti silme testinden geçemedi. Hata kodu : " + deleteCert, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show("Karttaki sertifika anahtar çifti doğrulama testinden geçemedi" + Environment.NewLine + "Lütfen \"Değiştir\" işlemini tekrar deneyiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        PINGiristemizle();
                        tekrarLoginAsSecurityOfficer();
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                // Shows the exception message and closes the session without restoring the
                // security-officer login.
                MessageBox.Show("Musteri Hizmetleri ile iletişime geçiniz. Genel Hata : " + ex.Message);
                CardLibraryW.closeSessionW(indexDegisken);
                return;
            }

            // Runs after the card work above has succeeded, to report the activation to the service.
            try
            {
                // Reads the holder number from the service certificate's subject serialNumber;
                // without one, the report is not sent and the session is closed.
                IList serialNumList;
                serialNumList = certFromService.SubjectDN.GetValueList(new DerObjectIdentifier("2.5.4.5"));
                if (serialNumList == null || serialNumList.Count == 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Sertifikadan T.C. kimlik numarası okunamamıştır.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                else
                {
                    tckNo = serialNumList[0].ToString();
                }
                wsClient = new SertifikaAktivasyonClient(kontrollerSinObj.bindingAktivBlok, kontrollerSinObj.endPointAktivBlok);
                // The certificate serial goes in base 10 and the token serial upper-cased, so
                // serial 0x1F is sent as "31" and token "ab12" as "AB12".
                platanResponse activationBildirimiServiceResponse = wsClient.sertifikaAktivasyonBildirPUK(kontrollerSinObj.PalmaWsKullaniciAdi, kontrollerSinObj.PalmaWsParola, tckNo, certFromService.SerialNumber.ToString(10), Encoding.UTF8.GetString(tokenSerialBytes).ToUpper());
                if (activationBildirimiServiceResponse.exVal != null)
                {
                    Cursor.Current = Cursors.Default;
                    // Error code 1303 is passed over silently; any other code shows a warning, and
                    // in both cases control still reaches the success message below.
                    if (activationBildirimiServiceResponse.exVal.hataKodu != 1303)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Hata kodu: S-" + activationBildirimiServiceResponse.exVal.hataKodu + Environment.NewLine + "Hata : " + activationBildirimiServiceResponse.exVal.hataMesaji.ToString() + Environment.NewLine + "PIN değiştirildi fakat aktivasyon bildiriminde hata oluştu.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception)
            {
                Cursor.Current = Cursors.Default;
                // Here the PIN is already set on the card, so only the failed report is shown
                // before returning.
                MessageBox.Show("PIN değiştirildi fakat aktivasyon bildiriminde hata oluştu.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Logs out, closes the session and closes the form, which triggers FormClosing.
            MessageBox.Show("Blokaj kaldırılarak yeni PIN belirlenmiştir.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            CardLibraryW.logoutW(indexDegisken);
            CardLibraryW.closeSessionW(indexDegisken);
            Close();
        }
        /// <summary>
        /// Changes the index used by later card calls; it affects only calls made after it.
        /// </summary>
        public void setOkuyucuIndex(int oIndex)
        {
            indexDegisken = oIndex;
        }
        /// <summary>
        /// Sets the same field as setOkuyucuIndex and does nothing else.
        /// </summary>
        public void blokajKaldırIslem(int oIndex)
        {
            indexDegisken = oIndex;
        }

        /// <summary>
        /// Every close, after success or not, calls formKapanirken on the shared helper object.
        /// </summary>
        private void frmBlokajKaldir_FormClosing(object sender, FormClosingEventArgs e)
        {
            kontrollerSinObj.formKapanirken();
        }
        /// <summary>
        /// Logs out whatever session is open and logs back in as security officer with PukDeger;
        /// the return codes of both calls are ignored.
        /// </summary>
        public void tekrarLoginAsSecurityOfficer()
        {
            CardLibraryW.logoutW(indexDegisken);
            CardLibraryW.loginAsSecurityOfficerW(indexDegisken, PukDeger);
        }
        /// <summary>
        /// Empties both PIN boxes after a failure so that the PIN must be typed again.
        /// </summary>
        public void PINGiristemizle()
        {
            txt_YeniPIN.Clear();
            txt_YeniPINTekrar.Clear();
        }
        /// <summary>
        /// Shuts the card library down, reinitialises it with the named DLL, opens a new session
        /// and logs in with the trimmed new PIN, which leaves a user session in place of the
        /// security-officer one.
        /// </summary>
        public void kapatVeTekrarAc()
        {
            CardLibraryW.finalizeW();
            CardLibraryW.initEnvironmentW("eTPKCS11.dll");
            CardLibraryW.openSessionW(indexDegisken);
            CardLibraryW.loginW(indexDegisken, txt_YeniPIN.Text.Trim());
        }

    }
}
