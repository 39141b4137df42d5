/*
 * Holds the shared setup and checks used by the forms. The constructor reads two web service
 * addresses from the app settings, builds two HTTPS bindings and applies the saved proxy choice to
 * them. The card methods call CardLibraryW in a fixed order: initEnvironmentW with one of the
 * names in arrInitDlller, then slot or session calls, then finalizeW. They record progress in
 * InitEnvOkMi and OpenSesOkMi, which takiliOkuyuculariListele, InitEnvirKontrolOpenSession and
 * formKapanirken all read and reset. The remaining methods check PIN text boxes through an
 * ErrorProvider, build nonces and hex strings, find a certificate on the card and restart a
 * Windows service.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

using SmartcardLibraryWrapper;

namespace TaltaFen
{
    /// <summary>
    /// The card library flags live on the instance, so the listing, session check and closing
    /// methods see each other's InitEnvOkMi and OpenSesOkMi only when they are called on the same
    /// object.
    /// </summary>
    public class csKontrollerSinifi
    {
        /// <summary>
        /// Prefix written before the console log lines of the card methods, so their output can be
        /// told apart.
        /// </summary>
        public string ekranKodu = "KS";

        private ServiceController _servisObj;
        public ServiceController ServisObj
        {
            get { return _servisObj; }
            set { _servisObj = value; }
        }

        
        /// <summary>
        /// Last code returned by initEnvironmentW; it is -1 until the first call, and the code
        /// treats 0 as success.
        /// </summary>
        private int initEnvKontrol = -1;      //environment baslatildi mi?
        private bool initEnvOkMi;
        /// <summary>
        /// Last code returned by openSessionW, with the same -1 start and 0 read as success.
        /// </summary>
        private int openSessionKontrol = -1;  //session baslatildi mi?
        private bool openSesOkMi;

        private string _palmaWsKullaniciAdi;
        public string PalmaWsKullaniciAdi
        {
            get { return _palmaWsKullaniciAdi; }
            set { _palmaWsKullaniciAdi = value; }
        }

        private string _palmaWsParola;
        public string PalmaWsParola
        {
            get { return _palmaWsParola; }
            set { _palmaWsParola = value; }
        }
        
        private string _palmaWsUriAdress;
        private string palmaOnlIslemUriAdress;
        public string surumNo = "1.0.21082301";

        /// <summary>
        /// Supplies the saved proxy preference, the saved host:port string and the saved
        /// user:password string that the constructor reads.
        /// </summary>
        csProxyIslemler proxyIslemNesne = new csProxyIslemler();

        //Uygulamada çağrılacak init-env metodlarının isimleri
        public ArrayList arrInitDlller = new ArrayList(2);
        public BasicHttpBinding bindingAktivBlok;
        public EndpointAddress endPointAktivBlok;

        public BasicHttpBinding bindingOnlineIslemler;
        public EndpointAddress endPointOnlineIslemler;

        public string PalmaOnlIslemUriAdress
        {
            get { return palmaOnlIslemUriAdress; }
            set { palmaOnlIslemUriAdress = value; }
        }

        public string PalmaWSUriAdress
        {
            get { return _palmaWsUriAdress; }
            set { _palmaWsUriAdress = value; }
        }

        public bool InitEnvOkMi
        {
            get { return initEnvOkMi; }
            set { initEnvOkMi = value; }
        }

        public bool OpenSesOkMi
        {
            get { return openSesOkMi; }
            set { openSesOkMi = value; }
        }

        /// <summary>
        /// Library name that last opened a session in InitEnvirKontrolOpenSession; it stays null
        /// until one does.
        /// </summary>
        public string firmaDLL;

        /// <summary>
        /// Reader index stored together with firmaDLL, in the same step.
        /// </summary>
        public int okuyucuIndex; 

        public csKontrollerSinifi()
        {
            //////Palma bilgiler alınacak web servis////
            PalmaWsKullaniciAdi = "palma";
            PalmaWsParola = "YOUR_PASSWORD_HERE";

            // A missing key yields null here; new Uri(null) further down then throws into the
            // catch, and both endpoints are left null.
            PalmaWSUriAdress = System.Configuration.ConfigurationManager.AppSettings["PalmaWSUriAdress"];
            PalmaOnlIslemUriAdress = System.Configuration.ConfigurationManager.AppSettings["PalmaOnlIslemUriAdress"];


            //////init/env çağırırken kullanmak içinstatik bir liste oluşturuyorum
            arrInitDlller.Add("eTPKCS11.dll");
            // The order matters, because both card methods try the names from first to last and
            // stop at the first library that works.
            arrInitDlller.Add("akisp11.dll");
            
            try
            {
                // Sets the allowed TLS versions for the whole process, not just for these two
                // bindings.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                bindingAktivBlok = new BasicHttpBinding();
                // Transport mode makes each binding expect an https address.
                bindingAktivBlok.Security.Mode = BasicHttpSecurityMode.Transport;
                bindingOnlineIslemler = new BasicHttpBinding();
                bindingOnlineIslemler.Security.Mode = BasicHttpSecurityMode.Transport;

                // The returned preference is one of the radio button names matched in the switch
                // below.
                string proxyTercihi = proxyIslemNesne.ProxyTercihiniOkuTut();

                switch (proxyTercihi)
                {
                    case "rdbtn_ProxyYok":
                        {
                            bindingAktivBlok.UseDefaultWebProxy = false;
                            bindingOnlineIslemler.UseDefaultWebProxy = false;
                            break;
                        }
                    case "rdbtn_SistemProxy":
                        {
                            bindingAktivBlok.UseDefaultWebProxy = true;
                            bindingOnlineIslemler.UseDefaultWebProxy = true;
                            break;
                        }
                    // Both bindings get the saved proxy, with its saved user name and password, as
                    // the default proxy. An unrecognised preference leaves both bindings at their
                    // BasicHttpBinding defaults.
                    case "rdbtn_KayitliProxy":
                        {
                            bindingAktivBlok.UseDefaultWebProxy = false;
                            bindingOnlineIslemler.UseDefaultWebProxy = false;

                            string kayitliProxy = proxyIslemNesne.KayitliProxyPortVer();
                            string kullaniciAdSifre = proxyIslemNesne.KayitliKullaniciAdiSifreVer();

                            if (!string.IsNullOrEmpty(kayitliProxy))
                            {
                                WebProxy kayitliWebProxy = new WebProxy("http://" + kayitliProxy);
                                if (!string.IsNullOrEmpty(kullaniciAdSifre))
                                {
                                    // Splits at the last colon, so "user:pa:ss" gives user
                                    // "user:pa" and password "ss". A value with no colon makes son
                                    // -1, Remove then throws, and the catch skips the endpoint
                                    // setup.
                                    int son = kullaniciAdSifre.LastIndexOf(':');
                                    kayitliWebProxy.Credentials = new NetworkCredential(kullaniciAdSifre.Remove(son), kullaniciAdSifre.Substring(son + 1));
                                }
                                // WebRequest.DefaultWebProxy applies to the whole process; the
                                // bindings use it only because UseDefaultWebProxy is then set back
                                // to true.
                                WebRequest.DefaultWebProxy = kayitliWebProxy;
                                bindingAktivBlok.UseDefaultWebProxy = true;
                                bindingOnlineIslemler.UseDefaultWebProxy = true;
                            }
                            else
                            {
                                // Without a saved proxy, both bindings keep UseDefaultWebProxy
                                // false and connect directly.
                                System.Windows.Forms.MessageBox.Show("Proxy ayarları kısmına giderek ayarlarınızı yeniden güncellemeniz gerekmektedir.");
                            }
                            break;
                        }
                }
                
                endPointAktivBlok = new EndpointAddress(new Uri(PalmaWSUriAdress));
                endPointOnlineIslemler = new EndpointAddress(new Uri(PalmaOnlIslemUriAdress));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata : Kontrol " + ex.Message, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        
        /// <summary>
        /// Closes every MDI child of fr. The children are copied to a list before any Close call.
        /// </summary>
        public void AcıkFormlarıKapat(Form fr)
        {
            var openForms = fr.MdiChildren.OfType<Form>().ToList();
            openForms.ForEach(x => x.Close());
        }

        /// <summary>
        /// Returns true only when a reader name is shown and a session could be opened on it.
        /// tscb.SelectedIndex is passed on as the reader index, so the combo box order has to match
        /// the slot order used to fill it.
        /// </summary>
        public bool ComboBoxSecilimi(ToolStripComboBox tscb)
        {

            if(tscb.Text=="")
            {
                MessageBox.Show("Lütfen kart okuyucu ve kartınızın takılı olduğunu kontrol ediniz. Uygulamayı tekrar başlatarak yukarıdaki menüden akıllı kart okuyucuyu seçiniz.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            } 
            Console.WriteLine("ks -> secili mi? : secili olan -> " + tscb.SelectedIndex);
            if (!InitEnvirKontrolOpenSession(tscb.SelectedIndex)) 
            { 
                MessageBox.Show("E-imzanın bilgisayar tarafından algılanması veya kart kütüphanelerinin yüklenmesi ile ilgili problemle karşılaşıldı." + System.Environment.NewLine + "Yeniden deneyiniz. Eğer hata devam ediyorsa kartınızı çıkarıp takınız ve biraz bekledikten sonra tekrar deneyiniz veya yazılımı tekrar yükleyiniz." + System.Environment.NewLine + "Hatanın geçmemesi durumunda çağrı merkezimizi arayınız. Çağrı merkezi numaramız : 0850 555 0 100", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false; 
            }
            
            return true;
        }

        /// <summary>
        /// Finds the first library in arrInitDlller that can open a session on reader index. For
        /// each name it first finalizes any environment still open, then calls initEnvironmentW; on
        /// success it tries openSessionW up to two times. The first session that opens stores
        /// firmaDLL and okuyucuIndex, is closed again at once and ends the loop, leaving the
        /// environment initialised with InitEnvOkMi true. If every name fails, the result is false.
        /// </summary>
        public bool InitEnvirKontrolOpenSession(int index)
        {
            Console.WriteLine(ekranKodu + " init ve open deneniyor..");
            try
            {
                bool returnValue = false;

                for (int i = 0; i < arrInitDlller.Count; i++)
                {
                    // An environment left by the previous library or by an earlier call is
                    // finalized before the next initEnvironmentW. Both flags are cleared even if
                    // finalizeW reports an error.
                    if (InitEnvOkMi)
                    {
                        Console.WriteLine(ekranKodu + "init islemi zaten : " + InitEnvOkMi.ToString());
                        if (i >= arrInitDlller.Count)
                        {
                            Cursor.Current = Cursors.Default;
                            return false;
                        }
                        else
                        {
                            Console.WriteLine("finalize .. ");
                            int finalizeKontrol = CardLibraryW.finalizeW();
                            if (finalizeKontrol != 0)
                            {
                                MessageBox.Show("Kart kütüphanesi kapatılamadı! Hata Kodu : " + finalizeKontrol, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Console.WriteLine("Kart kütüphanesi kapatılamadı.");
                            }
                            OpenSesOkMi = false;
                            InitEnvOkMi = false;
                        }
                    }

                    Console.WriteLine(ekranKodu + "InitEnvirW basliyor : ");
                    initEnvKontrol = CardLibraryW.initEnvironmentW(arrInitDlller[i].ToString());
                    Console.WriteLine(ekranKodu + "InitEnvirW kodu : " + initEnvKontrol.ToString());

                    if (initEnvKontrol == 0)
                    {
                        InitEnvOkMi = true;

                        if (!OpenSesOkMi)
                        {
                            // Two attempts: a nonzero code on the first call is retried once
                            // before the loop moves to the next library.
                            for (int j = 0; j < 2; j++)
                            {
                                openSessionKontrol = CardLibraryW.openSessionW(index);
                                Console.WriteLine(ekranKodu + "opensession kodu: " + openSessionKontrol.ToString());
                                if (openSessionKontrol == 0)
                                {
                                    firmaDLL = arrInitDlller[i].ToString();
                                    okuyucuIndex = index;
                                    OpenSesOkMi = true;

                                    Console.WriteLine(ekranKodu + "kapan basliyor");
                                    // Opening the session only shows that the reader and library
                                    // work together; the session is closed here before the method
                                    // returns.
                                    int closeSessionKontrol = CardLibraryW.closeSessionW(index);
                                    Console.WriteLine(ekranKodu + "kapan kontrol" + closeSessionKontrol.ToString());

                                    returnValue = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!OpenSesOkMi)
                    {
                        Console.WriteLine(ekranKodu + "opensession ok degil ");
                        continue;
                    }
                    else
                    {
                        Console.WriteLine(ekranKodu + "opensession ok break ");
                        // OpenSesOkMi is cleared again here, so it is false when the method
                        // returns, even on success, while InitEnvOkMi stays true.
                        OpenSesOkMi = false;
                        break;
                    }
                }
                return returnValue;
            }
            catch (Exception)
            {

                // Any exception from the library calls ends in false after the cursor is reset;
                // the flags keep whatever values they had at that point.
                MessageBox.Show("Beklenmedik bir hata ile karşılaşıldı. Lütfen yeniden başlatın veya müşteri hizmetlerini arayınız.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.WriteLine(ekranKodu + "Beklenmedik bir hata ile karşılaşıldı. ");
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Fills comboBoxMain with the readers seen by the first library in arrInitDlller that
        /// initialises, then finalizes that library again. Only descriptions with visible text are
        /// added, appended to whatever items the box already holds, and a box with exactly one item
        /// gets it selected. If finalizeW fails, the method returns with InitEnvOkMi still true, so
        /// the next InitEnvirKontrolOpenSession finalizes first.
        /// </summary>
        public void takiliOkuyuculariListele(ToolStripComboBox comboBoxMain)
        {
            Console.WriteLine(ekranKodu + "takili okuyucular listeleme islemi basliyor");
            for (int i = 0; i < arrInitDlller.Count; i++)
            {
                initEnvKontrol = CardLibraryW.initEnvironmentW(arrInitDlller[i].ToString());
                Console.WriteLine(ekranKodu + "okuyucular listelenecek initEnv : " + initEnvKontrol.ToString());

                if (initEnvKontrol == 0)
                {
                    InitEnvOkMi = true;
                    int slotCount = CardLibraryW.getSlotCountW();
                    Console.WriteLine("slot sayisi : " + slotCount);
                    for (int j = 0; j < slotCount; j++)
                    {
                        byte[] getDsrByte = CardLibraryW.getSlotDescriptionW(j);
                        // Each description arrives as raw bytes and is decoded as UTF-8 before the
                        // blank check.
                        string getDsrStr = Encoding.UTF8.GetString(getDsrByte);
                        Console.WriteLine("okuyucu isimleri : " + getDsrStr);
                        if (!string.IsNullOrWhiteSpace(getDsrStr))
                        {
                            comboBoxMain.Items.Add(getDsrStr);
                        }
                    }
                    // Preselects the only reader.
                    if (comboBoxMain.Items.Count == 1)
                    {
                        comboBoxMain.SelectedIndex = 0;
                    }
                    // Stops after the first library that initialises, even if it reported no
                    // slots, so later names are not tried.
                    break;
                }
            }

            if (InitEnvOkMi)
            {
                int finalizeKontrol = CardLibraryW.finalizeW();
                Console.WriteLine(ekranKodu + "okuyucular sonunda initEnv :kapatılacak " + finalizeKontrol.ToString());

                if (finalizeKontrol != 0)
                {
                    MessageBox.Show("Akıllı kart kütüphanesi kapatılırken sorunla karşılaştı." + System.Environment.NewLine + "Hata kodu : " + finalizeKontrol.ToString(), "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                InitEnvOkMi = false;
            }
        }

        /// <summary>
        /// Subtracts the dates and returns the fractional day count as text in the current culture,
        /// e.g. dates 36 hours apart give 1.5 with the culture's decimal separator. An end before
        /// the start gives a negative number.
        /// </summary>
        public string sertifikaBitisKalanZamaniGunOlarakVer(DateTime baslamaTarihi, DateTime bitisTarihi)
        {
            return (bitisTarihi - baslamaTarihi).TotalDays.ToString();
        }

        /// <summary>
        /// Shuts down the card library when a form closes. If closeAllSessionsW fails, the library
        /// is finalized at once and InitEnvOkMi is cleared without checking that result. If it
        /// succeeds, OpenSesOkMi is cleared and a library still initialised is finalized, with an
        /// error message when finalizeW returns nonzero. Exceptions are swallowed so the form can
        /// still close.
        /// </summary>
        public void formKapanirken()
        {
            int finalizeKontrol = -1;

            try
            {
                int closeAllSessionKontrol = CardLibraryW.closeAllSessionsW();
                if (closeAllSessionKontrol != 0)
                {
                    finalizeKontrol = CardLibraryW.finalizeW();
                    InitEnvOkMi = false;
                }
                else
                {
                    OpenSesOkMi = false;
                }
                if (InitEnvOkMi)
                {
                    finalizeKontrol = CardLibraryW.finalizeW();
                    if (finalizeKontrol != 0)
                    {
                        MessageBox.Show("Akıllı kart kütüphanesi sonlandırılırken hata ile karşılaştı." + System.Environment.NewLine + "Hata kodu : " + finalizeKontrol.ToString(), "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        InitEnvOkMi = false;
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Single-box check: it marks an empty box through the error provider without a message
        /// box, and it leaves an earlier error on a filled box in place.
        /// </summary>
        public bool TextBoxSifreKontBosmu(TextBox txt1, ErrorProvider errorPrTextKontrol)
        {

            if (txt1.Text == string.Empty)
            {
                errorPrTextKontrol.SetError(txt1, "Lütfen boş bırakmayınız!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows one message box for any empty field, then marks each empty box separately so all
        /// of them are flagged at once.
        /// </summary>
        public bool TextBoxSifreKontBosmu(TextBox txt1, TextBox txt2, ErrorProvider errorPrTextKontrol)
        {

            if (txt1.Text == string.Empty || txt2.Text == string.Empty)
            {
                MessageBox.Show("Lütfen gerekli alanları boş bırakmayınız!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (txt1.Text == string.Empty)
                {
                    errorPrTextKontrol.SetError(txt1, "Lütfen boş bırakmayınız!");
                }
                if (txt2.Text == string.Empty)
                {
                    errorPrTextKontrol.SetError(txt2, "Lütfen boş bırakmayınız!");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like the two-box overload, extended to three boxes.
        /// </summary>
        public bool TextBoxSifreKontBosmu(TextBox txt1, TextBox txt2, TextBox txt3, ErrorProvider errorPrTextKontrol)
        {

            if (txt1.Text == string.Empty || txt2.Text == string.Empty || txt3.Text == string.Empty)
            {
                MessageBox.Show("Lütfen gerekli alanları boş bırakmayınız!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (txt1.Text == string.Empty)
                {
                    errorPrTextKontrol.SetError(txt1, "Lütfen boş bırakmayınız!");
                }
                if (txt2.Text == string.Empty)
                {
                    errorPrTextKontrol.SetError(txt2, "Lütfen boş bırakmayınız!");
                }
                if (txt3.Text == string.Empty)
                {
                    errorPrTextKontrol.SetError(txt3, "Lütfen boş bırakmayınız!");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts PINs of 4 to 9 characters in both boxes. Two empty boxes return false with no
        /// message. Otherwise each box is checked on its own, so "1234" and "123456789" pass while
        /// "123", "1234567890" or an empty box beside a filled one fail. Failing boxes get their
        /// icon at the top left, padded by 11 pixels.
        /// </summary>
        public bool TextBoxSifreKontUznlk(TextBox txt1, TextBox txt2, ErrorProvider errorPrTextKontrol)
        {

            if (txt1.Text != string.Empty || txt2.Text != string.Empty)
            {
                if (txt1.Text.Length > 9 || txt1.Text.Length < 4 || txt2.Text.Length > 9 || txt2.Text.Length < 4)
                {
                    MessageBox.Show("PIN belirtilen karakter limitlerinde değil!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (txt1.Text.Length > 9 || txt1.Text.Length < 4)
                    {
                        errorPrTextKontrol.SetIconAlignment(txt1, ErrorIconAlignment.TopLeft);
                        errorPrTextKontrol.SetIconPadding(txt1, 11);

                        errorPrTextKontrol.SetError(txt1, "PIN belirtilen karakter limitlerinde değil!");
                    }
                    if (txt2.Text.Length > 9 || txt2.Text.Length < 4)
                    {
                        errorPrTextKontrol.SetIconAlignment(txt2, ErrorIconAlignment.TopLeft);
                        errorPrTextKontrol.SetIconPadding(txt2, 11);
                        errorPrTextKontrol.SetError(txt2, "PIN belirtilen karakter limitlerinde değil!");
                    }
                    return false;
                }
                return true;

            }
            return false;

        }

        /// <summary>
        /// Compares the two texts exactly, case included. On a mismatch both boxes are marked, not
        /// just the repeat box.
        /// </summary>
        public bool TextBoxSifreKontOnay(TextBox txt1, TextBox txt2, ErrorProvider errorPrTextKontrol)
        {
            if (!txt1.Text.Equals(txt2.Text))
            {
                MessageBox.Show("Yeni PIN ve Yeni PIN (Tekrar) değerleri birbirinden farklı!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);

                errorPrTextKontrol.SetIconAlignment(txt2, ErrorIconAlignment.TopLeft);
                errorPrTextKontrol.SetIconPadding(txt2, 11);
                errorPrTextKontrol.SetError(txt2, "Yeni PIN ve Yeni PIN (Tekrar) değerleri birbirinden farklı!");

                errorPrTextKontrol.SetIconAlignment(txt1, ErrorIconAlignment.TopLeft);
                errorPrTextKontrol.SetIconPadding(txt1, 11);
                errorPrTextKontrol.SetError(txt1, "Yeni PIN ve Yeni PIN (Tekrar) değerleri birbirinden farklı!");
                return false;
            }
            return true;

        }

        //makes sure the id ends with a zero byte, and returns the resulting id
        public byte[] idByteZeroAdding(byte[] idBytes)
        {
            byte[] id;

            // Always returns a new array. An input that already ends in 0 is copied as it is, so
            // {5, 0} stays {5, 0}, while {5, 7} becomes {5, 7, 0}. An empty array throws here,
            // since index -1 is read.
            if (idBytes[idBytes.Length - 1] == 0)
            {
                id = new byte[idBytes.Length];
                idBytes.CopyTo(id, 0);
            }

            else
            {
                id = new byte[idBytes.Length + 1];
                idBytes.CopyTo(id, 0);

                id[id.Length - 1] = 0;
            }
            return id;


        }

        /// <summary>
        /// Turns four random bytes into an Int32 and returns its decimal text, so the nonce can be
        /// negative and lies between -2147483648 and 2147483647.
        /// </summary>
        public string NonceOlustur()
        {
            using (var c = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] randomInt = new byte[4];
                c.GetBytes(randomInt);
                int value = BitConverter.ToInt32(randomInt, 0);
                return value.ToString();
            }
        }

        /// <summary>
        /// Karttaki sertifikaları yeniden okur ve bu baytlardaki sertifikanın sırasını döndürür;
        /// bulunamazsa -1.
        /// </summary>
        public int kartSertifikaIndexiBul(int index, byte[] sertifikaBytes)
        {
            // Reading first means the count and the certificates below belong to reader index and
            // not to an earlier read.
            CardLibraryW.readAllCertificatesW(index);
            for (int i = 0; i < CardLibraryW.getCertificateCountW(); i++)
            {
                // The match is byte for byte over the whole encoding, and the first equal
                // certificate wins.
                if (sertifikaBytes.SequenceEqual(CardLibraryW.getCertificateW(i)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gives uppercase hex with no separators, e.g. {0x0A, 0xFF} gives "0AFF"; an empty array
        /// gives an empty string.
        /// </summary>
        public string byteToHexString(byte[] byteDizi)
        {
            return BitConverter.ToString(byteDizi).Replace("-", "");
        }

        /// <summary>
        /// Time limit for each single WaitForStatus call below.
        /// </summary>
        private static readonly TimeSpan servisBeklemeSuresi = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Stops and starts the named Windows service again and reports the result in a message
        /// box. A running or starting service is stopped and waited on; a stopped service is
        /// started and waited on until it runs. Any exception, such as one for an unknown service
        /// name, shows the error message instead.
        /// </summary>
        public void servisYenidenBaslat(string servisAdı)
        {
            try
            {
                ServisObj = new ServiceController(servisAdı);


                if (ServisObj.Status.Equals(ServiceControllerStatus.Running) || ServisObj.Status.Equals(ServiceControllerStatus.StartPending))
                {
                    ServisObj.Stop();
                    ServisObj.WaitForStatus(ServiceControllerStatus.Stopped, servisBeklemeSuresi);
                }

                if (ServisObj.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    // A service that was already stopped when the method was called is started
                    // here.
                    ServisObj.Start();
                    ServisObj.WaitForStatus(ServiceControllerStatus.Running, servisBeklemeSuresi);
                }

                // These states are checked against the status cached when the controller was
                // created, since Refresh is never called; a service found paused is stopped and
                // started again. A wait that outlasts servisBeklemeSuresi ends in the catch below.
                if (ServisObj.Status.Equals(ServiceControllerStatus.Paused) || ServisObj.Status.Equals(ServiceControllerStatus.PausePending) || ServisObj.Status.Equals(ServiceControllerStatus.ContinuePending) || ServisObj.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    ServisObj.Stop();
                    ServisObj.WaitForStatus(ServiceControllerStatus.Stopped, servisBeklemeSuresi);
                    ServisObj.Start();
                    ServisObj.WaitForStatus(ServiceControllerStatus.Running, servisBeklemeSuresi);
                }

                // The success message is shown whichever branch ran, including when the service
                // matched none of the checked states.
                MessageBox.Show(ServisObj.DisplayName + " Servisi yeniden başlatıldı.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {

                MessageBox.Show(servisAdı + " servisinin yeniden başlatılmasıyla ilgili problem oluştu. Yeniden deneyiniz veya akıllı kart ve sertifika yayma servislerini elle yeniden başlatınız." + System.Environment.NewLine + "Çağrı merkezi numaramız : 0850 555 0 100", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
