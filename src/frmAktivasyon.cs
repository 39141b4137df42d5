/*
 * Runs a smart-card activation in three steps on one form, each gated by the previous one. The SMS
 * button reads the token serial from the card in reader indexDegisken and sends it to the
 * activation web service. The service returns a certificate and a card number, and a successful
 * reply unlocks the activation group. The verify button checks the six-character code against that
 * serial and certificate, derives the card's current PIN from it, and, unless the certificate is
 * already on the card, writes it beside the matching RSA key pair and proves the pairing with a
 * test signature. Only then is the PIN group enabled, where a new numeric PIN replaces the derived
 * one and the service is notified. Fields such as mevcutPIN, certFromService and tokenSerialBytes
 * carry state from step to step, so the buttons only work in that order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SmartcardLibraryWrapper;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using System.Text;
using System.Linq;

namespace TaltaFen
{
    public partial class frmAktivasyon : Form
    {
        /// <summary>
        /// Shared helper passed in by the constructor; it supplies the service binding, endpoint
        /// and credentials, the driver name in firmaDLL, and card helpers used in every step.
        /// </summary>
        private csKontrollerSinifi kontrollerSinObj;
		
		/// <summary>
		/// Service client, built anew from the helper's binding and endpoint in the SMS handler and
		/// the PIN handler.
		/// </summary>
		public PALMAWS.SertifikaAktivasyonClient wsClient;
        /// <summary>
        /// Token serial parsed from hex text; its byte form is what verifyPINActivationCode checks
        /// the typed code against.
        /// </summary>
        private BigInteger tokenSerialBigInteger;
        /// <summary>
        /// Reader index passed to every CardLibraryW call; set by the constructor and replaceable
        /// through setOkuyucuIndex.
        /// </summary>
        int indexDegisken;
        /// <summary>
        /// Raw serial bytes from the card, kept so the PIN step can send the service the same
        /// serial string as the SMS step.
        /// </summary>
        byte[] tokenSerialBytes;
        /// <summary>
        /// PIN derived from the activation code; used to log in during verification and as the old
        /// PIN in changePINW, so it must be set before the PIN step runs.
        /// </summary>
        string mevcutPIN;
        String tckNo;
        /// <summary>
        /// Certificate bytes from the SMS reply; parsed in the verify step, compared byte for byte
        /// with certificates on the card and written to the card if absent.
        /// </summary>
        byte[] certBytesFromService;
        int kartBarkodFromService;
        /// <summary>
        /// SHA-256 algorithm identifier placed in the DigestInfo of the test signature.
        /// </summary>
        const string OID_SHA256 = "2.16.840.1.101.3.4.2.1";
        /// <summary>
        /// Parsed form of certBytesFromService, null until verification parses it; the PIN step
        /// reads its subject and serial number.
        /// </summary>
        X509Certificate certFromService;
        /// <summary>
        /// Becomes true when the service certificate is found unchanged on the card, which skips
        /// the whole write-and-test branch of verification.
        /// </summary>
        bool sertifikaMevcut = false;
        /// <summary>
        /// Accepts one or more ASCII digits only: "1234" matches, while "12a4" and an empty string
        /// do not; length is checked elsewhere.
        /// </summary>
        Regex regModel = new Regex(@"^[0-9]+$");
        /// <summary>
        /// Prefix for this form's console trace lines.
        /// </summary>
        public string ekranKodu = "A ";

        /// <summary>
        /// Takes the reader index and the shared helper; no card access happens until a button is
        /// pressed.
        /// </summary>
        public frmAktivasyon(int okuyucuIndex, csKontrollerSinifi kontrollerSinNes)
        {
            indexDegisken = okuyucuIndex;
            InitializeComponent();
            kontrollerSinObj = kontrollerSinNes;
        }

        private void frmAktivasyon_Load(object sender, EventArgs e)
        {
            // Upper-casing the code box means any letters typed reach verifyPINActivationCode in
            // upper case.
            txt_AktivasyonKodu.CharacterCasing = CharacterCasing.Upper;
			
			this.Dock = DockStyle.Fill;
            // Only the SMS group starts enabled; activation opens after the SMS step and the PIN
            // and explanation groups after verification.
            groupBox1.Enabled = false;
            groupBox2.Enabled = false;
            groupBox4.Enabled = false;
			
			label7.Text = "Aktivasyon kodunuz SMS ile telefonunuza" + Environment.NewLine + "gönderilecektir. Lütfen kartınızı takarak"
               + Environment.NewLine + "Gönder butonuna basınız.";
               
            lbl_Acıklama.Text = "Güvenliğiniz açısından PIN " + Environment.NewLine + "kodunuz sadece rakamlardan" + Environment.NewLine + "oluşan en az 4 ve en fazla 9" +
                Environment.NewLine + "karakterden oluşmalıdır.";
            lbl_Acıklama2.Text = 
				"Telefonunuza gönderilmiş olan aktivasyon kodunu giriniz.";
				
			// One handler on all three boxes clears both error providers whenever any field is
			// edited; FormClosing removes these subscriptions.
			txt_YeniPIN.TextChanged += new EventHandler(this.textBox_TextChanged);
            txt_YeniPINTekrar.TextChanged += new EventHandler(this.textBox_TextChanged);
            txt_AktivasyonKodu.TextChanged += new EventHandler(this.textBox_TextChanged);
		}
		
		/// <summary>
		/// Clears both providers so an error marker from a failed check disappears as soon as the
		/// user changes input.
		/// </summary>
		private void textBox_TextChanged(object sender, EventArgs e)
        {
            this.errorProvider_Aktivasyon.Clear();
            this.errorProvider_PINOlustur.Clear();
        }

        private void btn_SmsGonder_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.AppStarting;
            try
            {
                // The session must be open before readTokenInfoW; if it cannot be opened the
                // method returns before reaching the service.
                kontrollerSinObj.InitEnvirKontrolOpenSession(indexDegisken);
                int openSessionVal = CardLibraryW.openSessionW(indexDegisken);
                Console.WriteLine(ekranKodu + "open session sonrasi");
                if (openSessionVal != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Karta erişim sağlanamadı. Lütfen kontrol ediniz. Hata Kodu : " + openSessionVal, "Uyarı",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                int cardInfoVal = CardLibraryW.readTokenInfoW(indexDegisken);
				Console.WriteLine(ekranKodu + "tokenKontrol " + cardInfoVal);
                if (cardInfoVal != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Kart seri numarası okunamamıştır."
                                                + "Hata kodu : " + cardInfoVal, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                // The serial bytes are read as UTF-8 text holding hex digits and parsed base 16:
                // the text "1A2B" gives 6699. Text that is not hex throws and lands in the outer
                // catch, which reports a card access problem.
                tokenSerialBytes = CardLibraryW.getTokenSerialNumberW();
                string gidecekSMSSerial = Encoding.UTF8.GetString(tokenSerialBytes);
                tokenSerialBigInteger = new BigInteger(gidecekSMSSerial, 16);
                // The session is closed before the network call; the verify step opens its own.
                CardLibraryW.closeSessionW(indexDegisken);

                Console.WriteLine(ekranKodu + "ws cagriliyor");
                //ws ye git
                try
                {
					// The inner try keeps service failures apart from card failures, so an
					// exception here shows a server connection message instead of a card one.
					wsClient = new TaltaFen.PALMAWS.SertifikaAktivasyonClient(kontrollerSinObj.bindingAktivBlok, kontrollerSinObj.endPointAktivBlok);
                    PALMAWS.platanResponse dogrulamaSonuc;
                    dogrulamaSonuc = wsClient.sertifikaAktivasyonSMSGonder
                        (kontrollerSinObj.PalmaWsKullaniciAdi, kontrollerSinObj.PalmaWsParola, "", "", gidecekSMSSerial.ToUpper());
                    // A non-null exVal is an error reported by the service, shown with an "S-"
                    // prefix; the stored certificate and the activation group are left as they
                    // were.
                    if (dogrulamaSonuc.exVal != null)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Hata kodu : S- " + dogrulamaSonuc.exVal.hataKodu + Environment.NewLine
                            + "Hata : " + dogrulamaSonuc.exVal.hataMesaji, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // On success objVal holds the certificate bytes, intVal the card number and
                    // strVal the phone number shown in the message.
                    certBytesFromService = (byte[])dogrulamaSonuc.objVal;
                    kartBarkodFromService = dogrulamaSonuc.intVal;
					// Enabling the activation group is what lets the user reach the verify step.
					groupBox2.Enabled = true;
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Aktivasyon kodunuz " + dogrulamaSonuc.strVal + " numaralı telefonunuza SMS ile gönderilmiştir." +
                        Environment.NewLine + "Lütfen aktivasyon kodunuzu ilgili alana girerek doğrulayınız.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch(Exception se)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Aktivasyon sunucu bağlantısında sorun oluştu.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(exc.Message);
                MessageBox.Show("Karta ulaşım sağlanamadı.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
        }

        /// <summary>
        /// Switches readers for later card calls; state gathered in earlier steps is kept.
        /// </summary>
        public void setOkuyucuIndex(int oIndex)
        {

            indexDegisken = oIndex;
        }

        /// <summary>
        /// Verifies the code, derives the current PIN, logs in, and makes sure the service
        /// certificate sits on the card bound to its RSA key pair. Every failure shows a message
        /// and returns with the PIN group still disabled.
        /// </summary>
        private void btn_AktDogrula_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.AppStarting;
            if (txt_AktivasyonKodu.Text != String.Empty)
            {
                // Exactly six characters are required: "AB12C" (5) and "AB12C34" (7) are rejected.
                // An empty box skips this block and reaches the message at the end of the method.
                if (txt_AktivasyonKodu.Text.Length < 6 || txt_AktivasyonKodu.Text.Length>6)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Aktivasyon kodunuz 6 karakterden oluşur. Lütfen kontrol ediniz!", "Uyarı", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // The parsed certificate is kept in certFromService for the key matching below and
                // for the PIN step.
                X509CertificateParser certParser = new X509CertificateParser();
                certFromService = certParser.ReadCertificate(certBytesFromService);
                // The code is checked against the serial's big-endian two's-complement bytes and
                // the certificate's DER encoding: 6699 gives {0x1A, 0x2B}, while serial 0xFF gets
                // a leading zero, {0x00, 0xFF}.
                if (!csActivationUtils.verifyPINActivationCode(txt_AktivasyonKodu.Text.Trim(),tokenSerialBigInteger.ToByteArray(),certFromService.GetEncoded()))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Girdiğiniz aktivasyon kodu geçerli değil","Uyarı", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // Derives the card's current PIN from the code and certificate; a null result ends
                // the step.
                mevcutPIN = csActivationUtils.computePINFromActivationCode(txt_AktivasyonKodu.Text.Trim(), certFromService.GetEncoded() );
                if (mevcutPIN==null)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("PIN hesaplanmasında hata oluştu." , "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // A new session is needed because the SMS step closed its own.
                kontrollerSinObj.InitEnvirKontrolOpenSession(indexDegisken);
                int openSessionVal = CardLibraryW.openSessionW(indexDegisken);
                if (openSessionVal != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Karta erişim sağlanamadı. Lütfen kontrol ediniz. Hata Kodu : " + openSessionVal, "Uyarı",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Logging in with the derived PIN shows it matches the card and opens the session
                // for the key and certificate work that follows.
                int loginValue = CardLibraryW.loginW(indexDegisken, mevcutPIN);//hesaplanan aktivasyon pinle
                if (loginValue != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("PIN ile oturum açılamadı." , "Uyarı", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // kart üzerindeki anahtar çifti id si hesaplanma
                #region beklenen kart id hesapla
                byte[] beklenenSubject = certFromService.SubjectDN.GetDerEncoded();
                // Expected issuer, serial and RSA public key come from the service certificate;
                // the casts below require its key to be RSA.
                byte[] beklenenIssuer = certFromService.IssuerDN.GetDerEncoded();
                byte[] beklenenSerial = certFromService.SerialNumber.ToByteArray();
                BigInteger beklenenModulus = ((RsaKeyParameters)certFromService.GetPublicKey()).Modulus;
                BigInteger beklenenExponent = ((RsaKeyParameters)certFromService.GetPublicKey()).Exponent;

                byte[] kartBarkodByteArr = Encoding.UTF8.GetBytes(Convert.ToString(kartBarkodFromService));

                byte[] beklenenKartIdZeroAdded = kontrollerSinObj.idByteZeroAdding(kartBarkodByteArr);

                #endregion

                //Karta okunan tüm açık anahtarlar çekiliyor
                int publicKeyReadVal = CardLibraryW.readAllRSAPublicKeysW(indexDegisken);
                // The public key list must be loaded before getPublicKeyCountW and the modulus and
                // exponent getters are used further down.
                if (publicKeyReadVal != 0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Açık anahtar okunurken hata oluştu. Lütfen kontrol ediniz. Hata Kodu : " + publicKeyReadVal, "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // e-islem kartlarinda sifrelenmis sertifika okuyamiyor. bu nedenle sertifika var mi yok mu ilk etapta kontrol edilerek sifrelenebilir sertifikalarin okunmasi baslatilmiyor
                if (!kontrollerSinObj.firmaDLL.Equals("eTPKCS11.dll"))
                {
                    // For every driver except the one named above, the card's certificates are
                    // listed and each is compared byte for byte with the service certificate; a
                    // null entry aborts.
                    int certReadVal = CardLibraryW.readAllCertificatesW(indexDegisken);
                    int certCount = 0;
                    if (certReadVal == 0)
                    {
                        certCount = CardLibraryW.getCertificateCountW();// eger arac kart surucuden sertifikalar okunamiyorsa bu deger sifir olacaktir
                        byte[] readedCert;
                        for (int i = 0; i < certCount; i++)
                        {
                            // A certificate that cannot be read stops the step before anything is
                            // written.
                            readedCert = CardLibraryW.getCertificateW(i);
                            if (readedCert == null)
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show("Karttan sertifika okunurken hata oluştu." , "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                                return;
                            }
                            // donusturulecek sertifika kartta var mı diye kontrol ediliyor
                            if (certBytesFromService.SequenceEqual(readedCert))
                                sertifikaMevcut = true;
                        }
                    }
                }

                

                // sertifika yazma işlemi

                if (!sertifikaMevcut) // eger dönüştürülecek sertifika karıta yüklenmemişse sertifika yazma işlemine basla
                {
                    #region beklenen kart id hesapla
                    // The key id is SHA-1 over the issuer DER followed by the subject DER, 20
                    // bytes, then passed through idByteZeroAdding. That value becomes the id of
                    // both the written certificate and the key pair, and is used later to find the
                    // certificate again.
                    byte[] beklenenIdDigestConcat = new byte[beklenenIssuer.Length + beklenenSubject.Length];
                    Buffer.BlockCopy(beklenenIssuer, 0, beklenenIdDigestConcat, 0, beklenenIssuer.Length);
                    Buffer.BlockCopy(beklenenSubject, 0, beklenenIdDigestConcat, beklenenIssuer.Length, beklenenSubject.Length);
                    Sha1Digest idShaDigest = new Sha1Digest();
                    idShaDigest.BlockUpdate(beklenenIdDigestConcat, 0, beklenenIdDigestConcat.Length);
                    byte[] idDigestBytes = new byte[idShaDigest.GetDigestSize()];
                    idShaDigest.DoFinal(idDigestBytes, 0);
                    byte[] beklenenIdZeroAdded = kontrollerSinObj.idByteZeroAdding(idDigestBytes);

                    #endregion
                    //açık anahtarın id sinden anahtar çifti aranacak. diğer bütün koşullar eşit fakat açık anahtarın id si diğer anahtarların id leri ile
                    // aynı ise eşleştirme hatalı yapılmış olacaktır. bu sorunun önüne geçmek için bu yol
                    // izlenmiştir.Ek olarak, id ile dönüştürülecek kart açık anahtar id si ile eşleşmiş olsa bile modulus ve 
                    // exponent kontrolü yapılarak daha güvenilir bir kontrol yapılacaktır
                    // bu if ile açık anahtar aranıyor
                    #region eslenecek acik anahtar kart uzerinde varmi arama
                    int publicKeyCount = CardLibraryW.getPublicKeyCountW();
                    // The public key is found by modulus and exponent, not by id, and the first
                    // key equal on both supplies its id. Values are built with sign 1, so bytes
                    // are read as an unsigned magnitude: {0xFF} is 255, not -1, matching the
                    // positive values from the certificate.
                    byte[] publicKeyMatchedIdByteArr = null;
                    bool publicKeyMatched = false;
                    for (int i = 0; i < publicKeyCount; i++)
                    {
                        byte[] readedPubKeyModulus = CardLibraryW.getPublicKeyModulusW(i);
                        BigInteger readedPubKeyModulusBigInt = new BigInteger(1, readedPubKeyModulus);

                        byte[] readedPubKeyExp = CardLibraryW.getPublicKeyPublicExponentW(i);
                        BigInteger readedPubKeyExpBigInt = new BigInteger(1, readedPubKeyExp);

                        // eger sub ca den gelen sertifikada ile karttaki public key in modulu ve exponenti esit ise
                        // id ler eslenir
                        if (beklenenModulus.CompareTo(readedPubKeyModulusBigInt) == 0 &&
                            beklenenExponent.CompareTo(readedPubKeyExpBigInt) == 0)
                        {
                            publicKeyMatchedIdByteArr = CardLibraryW.getPublicKeyIdW(i);
                            publicKeyMatched = true;
                            break;// iki deger de bulunduktan sonra for dan cikiliyor
                        }
                        
                    }
                    #endregion

                    // Nothing has been written to the card yet, so returning here leaves the card
                    // unchanged.
                    if (!publicKeyMatched)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Sertifikayla eşlenik açık anahtar kartta bulunamadı. Lütfen kontrol ediniz.", "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        return;
                    }
                    // If the first read returns 0x90 it is repeated once; any nonzero result after
                    // that aborts.
                    int readPrKeyVal = CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                    if (readPrKeyVal==0x90)
                    {
                        readPrKeyVal = CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                    }
                    if (readPrKeyVal != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Karttan gizli anahtar okunamadı. Hata kodu :" + readPrKeyVal, "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        return;
                    }
                    // A private key must carry the same id as the matched public key, confirming
                    // the card holds the whole pair before anything is written.
                    int privateKeyCount = CardLibraryW.getPrivateKeyCountW();
                    bool privateKeyMatched = false;
                    for (int i = 0; i < privateKeyCount; i++)
                    {
                        if (publicKeyMatchedIdByteArr.SequenceEqual(CardLibraryW.getPrivateKeyIdW(i)))// dönüştürülecek sertifikanin eşi bulunuyorsa dönüştürülecek kart eşlenik anahtarların id
                        {                                                                             // eşleşme kontrolunden sonra true donecek
                            privateKeyMatched = true;
                            break;
                        }
                    }

                    if (!privateKeyMatched)
                    {
                        MessageBox.Show("Sertifikayla eşlenik gizli anahtar kartta bulunamadı. Lütfen kontrol ediniz.", "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        return;
                    }

                    // The first CN of the subject, as UTF-8, becomes the label for both the
                    // certificate and the key pair.
                    string subjectCommonName = (string)certFromService.SubjectDN.GetValueList(X509Name.CN)[0];
                    byte[] subjectCommonNameByteArr = System.Text.Encoding.UTF8.GetBytes(subjectCommonName);

                    // sertifika yazmadan once sertifikayi bytelara donusturuyoruz
                    // sonrasinda bu byte dizilerini yazma fonksiyonuna gonderiyoruz.
                    
                    int writeCertVal = CardLibraryW.writeCertificateW(indexDegisken, certBytesFromService, beklenenSubject,beklenenIssuer,
                        beklenenSerial, beklenenIdZeroAdded, subjectCommonNameByteArr);
                    // The certificate is written with its subject, issuer, serial, computed id and
                    // label; a nonzero result aborts before the key pair is touched.
                    if (writeCertVal != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Kartınıza sertifika yazılamadı. Hata Kodu :" + writeCertVal, "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        return;
                    }
                    

                    // Replaces the pair's old id, taken from the public key match, with the
                    // computed id and sets the CN label, so the pair and certificate share one id.
                    // If this fails, the just-written certificate is found through
                    // kartSertifikaIndexiBul and deleted so the card does not keep a certificate
                    // whose id no key carries.
                    int updateKeyIdVal = CardLibraryW.updateKeyPairIdAndLabelW(indexDegisken, publicKeyMatchedIdByteArr,
                        beklenenIdZeroAdded, subjectCommonNameByteArr);
                    if (updateKeyIdVal != 0)
                    {
                        // sertifika kart üzerine kopyalanıp anahtar çiftinin update sorunundan kaynaklı
                        // kısmı devam etmiyorsa sertifikanın kart üzerinden silinmesi gerekiyor.
                        int deleteCertVal = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, kontrollerSinObj.kartSertifikaIndexiBul(indexDegisken, certBytesFromService));
                        Cursor.Current = Cursors.Default;
                        if (deleteCertVal != 0)
                        {
                            MessageBox.Show("Anahtar çifti güncellenmesinde, sertifika bilgileri uygun şekilde silinemedi. Hata Kodu : "
                                + deleteCertVal, "Hata", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                            return;
                        }
                        MessageBox.Show("Kartın anahtar çifti güncellenmesinde hata oluştu. Hata Kodu: " + updateKeyIdVal +
                            Environment.NewLine + "Lütfen tekrar deneyiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    //sertifika doğrulaması öncesi sertifika okumaları
                    int newCertReadVal = CardLibraryW.readAllCertificatesW(indexDegisken);
                    // The list is re-read so it includes the newly written certificate.
                    if (newCertReadVal != 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Kartınıza yazılan sertifika okunamadı Hata Kodu :" + newCertReadVal, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    int newCertCountVal = CardLibraryW.getCertificateCountW();
                    // With exactly one certificate, index 0 is used without comparing ids.
                    // Otherwise the certificate whose id equals the computed id is chosen, and
                    // zero certificates or no match leave -1.
                    int certIndexToSign = -1; // kartta sertifika sayisi 1 dönerse 0. indeksi kullanmak yeterli
                    if (newCertCountVal == 1)
                    {
                        certIndexToSign = 0;
                    }
                    else
                    {
                        // eğer kartta birden fazla sertifika varsa yazdiğimiz idyi bulup o sertifikayi sign edeceğiz
                        for (int i = 0; i < newCertCountVal; i++)
                        {
                            if (CardLibraryW.getCertificateIdW(i).SequenceEqual(beklenenIdZeroAdded))
                            {
                                certIndexToSign = i;
                                break;
                            }
                        }
                    }
                    if (certIndexToSign == -1)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Karta yazılan sertifikada hata oluştu." +
                            Environment.NewLine + "Lütfen çağrı merkezini bilgilendiriniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // sertifikanin kart uzerinde ki anahtar cifti ile dogru eslestirilip eslestirilmediginin kontrolu yapiliyor
                    // harici bir msg girerek
                    #region test verisi sign-decrypt
                    DerObjectIdentifier hashOidSHA256 = new DerObjectIdentifier(OID_SHA256);
                    AlgorithmIdentifier algId;
                    algId = new AlgorithmIdentifier(hashOidSHA256, DerNull.Instance);
                    byte[] testMsg = { 1, 2, 3, 4, 5 };// hash alınan rastgele 5 byte
                    Sha256Digest hashSha256 = new Sha256Digest();
                    hashSha256.BlockUpdate(testMsg, 0, testMsg.Length);
                    byte[] hashedMsg = new byte[hashSha256.GetDigestSize()];
                    hashSha256.DoFinal(hashedMsg, 0);
                    DigestInfo digestInfo = new DigestInfo(algId, hashedMsg);
                    byte[] digestInfoBytes = digestInfo.GetDerEncoded();

                    // The session is rebuilt and all lists reloaded after the id change, logging
                    // in again with the derived PIN. certIndexToSign was found before this reload,
                    // so signing relies on the reloaded certificates keeping the same order.
                    CardLibraryW.logoutW(indexDegisken);
                    CardLibraryW.closeAllSessionsW();
                    CardLibraryW.openSessionW(indexDegisken);
                    CardLibraryW.readAllCertificatesW(indexDegisken);
                    CardLibraryW.readAllRSAPublicKeysW(indexDegisken);
                    CardLibraryW.loginW(indexDegisken, mevcutPIN);
                    CardLibraryW.readAllRSAPrivateKeysW(indexDegisken);
                    byte[] signedMsg = CardLibraryW.signUsingRSAW(indexDegisken, certIndexToSign, digestInfoBytes);
                    // Without a signature the written certificate is deleted and the user is asked
                    // to verify again; a failed delete is reported separately.
                    if (signedMsg == null)
                    {
                        int deleteCertVal = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, certIndexToSign);
                        Cursor.Current = Cursors.Default;
                        if (deleteCertVal != 0)
                        {
                            MessageBox.Show("Karttaki sertifika, silme testinde başarısız oldu. Hata kodu : " + deleteCertVal +
                                Environment.NewLine + "Lütfen çağrı merkezine haber veriniz.", "Hata", MessageBoxButtons.OK,MessageBoxIcon.Error);
                            return;
                        }
                        MessageBox.Show("Kart veri kontrolü başarısız oldu. " + Environment.NewLine + "Lütfen \"Doğrula\" işlemini tekrar deneyiniz.", 
                            "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The digest is reset because it still holds the earlier hash state. The
                    // signer hashes testMsg itself, and Init(false) puts it in verify mode.
                    hashSha256.Reset();
                    RsaDigestSigner signVerifier = new RsaDigestSigner(hashSha256);
                    signVerifier.Init(false, certFromService.GetPublicKey());
                    signVerifier.BlockUpdate(testMsg, 0, testMsg.Length);

                    // A valid signature proves the card's private key belongs to the written
                    // certificate's public key; on mismatch the certificate is deleted so a retry
                    // starts from a card without it.
                    if (!signVerifier.VerifySignature(signedMsg))
                    {
                        int deleteCertVal = CardLibraryW.deleteCertificateWithIndexW(indexDegisken, certIndexToSign);
                        Cursor.Current = Cursors.Default;
                        if (deleteCertVal != 0)
                        {
                            MessageBox.Show("Karttaki sertifika anahtar çifti silme testinden geçemedi. Hata kodu : " + deleteCertVal,
                                "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        MessageBox.Show("Karttaki sertifika anahtar çifti doğrulama testinden geçemedi" + Environment.NewLine + "Lütfen \"Doğrula\" işlemini tekrar deneyiniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    #endregion test verisi sign-decrypt
                }

                // Reached when the certificate was already present or every write and test step
                // succeeded; the user can now set a new PIN.
                Cursor.Current = Cursors.Default;
                groupBox1.Enabled = true;
                groupBox4.Enabled = true;
                return;

            }
            // Reached only when the code box is empty.
            MessageBox.Show("Aktivasyon kodunu giriniz!", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            this.errorProvider_Aktivasyon.SetError(this.txt_AktivasyonKodu, "Aktivasyon kodunuz boş bırakılmamalı!");
        }

        /// <summary>
        /// Replaces the derived PIN with the user's new one and reports the activation. It relies
        /// on the session and login left open by the verify step.
        /// </summary>
        private void btn_PINOlustur_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.AppStarting;
            // Checks run in order: both boxes filled, digits only, length, and matching entries.
            // The helper checks mark errors through errorProvider_PINOlustur, and the first
            // failure stops the method.
            if (!kontrollerSinObj.TextBoxSifreKontBosmu(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            // once pin rakamlardan olusmali
            if (!regModel.IsMatch(txt_YeniPIN.Text) || !regModel.IsMatch(txt_YeniPINTekrar.Text))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("PIN sadece rakamlardan oluşmalıdır!", "Uyarı", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                return;
            }
            // olusan pinin uzunlugu 4 ile 9 arasinda olmasi gerekiyor
            if (!kontrollerSinObj.TextBoxSifreKontUznlk(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            // girilen pin degerleri uyusmalirmi
            if (!kontrollerSinObj.TextBoxSifreKontOnay(txt_YeniPIN, txt_YeniPINTekrar, errorProvider_PINOlustur))
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            
            // The old PIN is the derived mevcutPIN; a nonzero result leaves the derived PIN in
            // place and the form open.
            int changePinVal = CardLibraryW.changePINW(indexDegisken, mevcutPIN, txt_YeniPIN.Text);
            if (changePinVal != 0)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Yeni PIN belirlenmesinde hata oluştu. Hata kodu : " + changePinVal, "Uyarı",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A failed logout only warns; the login with the new PIN then decides whether to
            // continue.
            int logoutVal = CardLibraryW.logoutW(indexDegisken);
            if (logoutVal != 0)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Logout işlemi başarılı değil.", "Uyarı",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Logging in with the new PIN confirms the change took effect before the service is
            // told.
            int loginValue = CardLibraryW.loginW(indexDegisken, txt_YeniPIN.Text);
            if (loginValue != 0)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("PIN ile oturum açılamadı.", "Uyarı", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // The identity number is the first SERIALNUMBER value in the certificate subject;
                // without one the session is closed and nothing is sent.
                IList serialNumList = certFromService.SubjectDN.GetValueList(X509Name.SerialNumber);
                if (serialNumList == null || serialNumList.Count==0)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Sertifikadan T.C. kimlik numarası okunamamıştır.", "Uyarı",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CardLibraryW.closeSessionW(indexDegisken);
                    return;
                }
                tckNo = serialNumList[0].ToString();
                
                //Aktivasyon bildiriminde bulunalacak
				wsClient = new PALMAWS.SertifikaAktivasyonClient(kontrollerSinObj.bindingAktivBlok, kontrollerSinObj.endPointAktivBlok);
                
                PALMAWS.platanResponse aktivasyonBildirimi = null;

                // The report carries that number, the certificate serial in decimal and the same
                // upper-cased serial string used in the SMS step.
                aktivasyonBildirimi = wsClient.sertifikaAktivasyonBildir
                    (kontrollerSinObj.PalmaWsKullaniciAdi, kontrollerSinObj.PalmaWsParola,
                                tckNo,certFromService.SerialNumber.ToString(10), Encoding.UTF8.GetString(tokenSerialBytes).ToUpper());
                // By now the PIN on the card is already changed, so both error messages say so;
                // after a service error the form stays open.
                if (aktivasyonBildirimi.exVal != null)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Hata kodu: S-" + aktivasyonBildirimi.exVal.hataKodu + Environment.NewLine
                        + "Hata : " + aktivasyonBildirimi.exVal.hataMesaji + Environment.NewLine + "Yeni PIN oluşturulmuş ancak " +
                        "aktivasyon bildiriminde hata oluşmuştur.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Yeni PIN oluşturulmuş, aktivasyon bildiriminiz yapılmıştır." , "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                CardLibraryW.closeSessionW(indexDegisken);
            }
            catch (Exception soapExc)
            {
                // Any exception in the reporting block is shown as an activation problem after a
                // successful PIN change, and the form still closes.
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Yeni PIN oluşturulmuş ancak aktivasyon işlemlerinde hata oluşmuştur." + Environment.NewLine
                    + "Lütfen JALTEDOR çağrı merkezini arayarak bilgi veriniz.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Closing runs FormClosing, which removes the TextChanged handlers and calls
            // formKapanirken.
            this.Close();
        }

        private void frmAktivasyon_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removal with a new delegate works because delegates compare equal when target and
            // method match.
            txt_AktivasyonKodu.TextChanged -= new EventHandler(this.textBox_TextChanged);
            txt_YeniPIN.TextChanged -= new EventHandler(this.textBox_TextChanged);
            txt_YeniPINTekrar.TextChanged -= new EventHandler(this.textBox_TextChanged);
            kontrollerSinObj.formKapanirken();
        }
    }
}
