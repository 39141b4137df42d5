/*
 * Dialog that chooses between no proxy, the system proxy, or a saved proxy with address, port,
 * user name and password. On load csProxyIslemler first creates the proxy file, then fills the
 * text boxes from saved values, then checks the radio button whose name is stored as the
 * preference. Saving writes either the full saved proxy or only the preference, then closes.
 */
using System;
using System.Windows.Forms;

namespace TaltaFen
{
    public partial class frmProxyAyarlari : Form
    {
        csProxyIslemler proxyIslemNesne = new csProxyIslemler();

        public frmProxyAyarlari()
        {
            InitializeComponent();
        }

        private void frmProxyAyarlari_Load(object sender, EventArgs e)
        {
            proxyIslemNesne.ProxyDosyasiOlustur();
            proxyIslemNesne.KayitliProxyOku(txt_Proxy, txt_Port, txt_KullaniciAdi, txt_Sifre);
            // The stored preference is a radio button Name. Any other value, including an empty
            // one, selects no proxy. Setting Checked here fires rdbtn_CheckedChanged, which sets
            // the group box's enabled state on load.
            switch (proxyIslemNesne.ProxyTercihiniOkuTut())
            {
                case "rdbtn_SistemProxy":
                    rdbtn_SistemProxy.Checked = true;
                    break;
                case "rdbtn_KayitliProxy":
                    rdbtn_KayitliProxy.Checked = true;
                    break;
                default:
                    rdbtn_ProxyYok.Checked = true;
                    break;
            }
        }

        private void rdbtn_CheckedChanged(object sender, EventArgs e)
        {
            // Seçim değişince iki düğme birden tetikler; yalnız seçilen düğmeninki işlenir.
            if (!((RadioButton)sender).Checked)
            {
                return;
            }
            // Adres, port, kullanıcı adı ve şifre yalnız kayıtlı proxy seçiliyken girilir.
            groupBox_KayitliProxy.Enabled = rdbtn_KayitliProxy.Checked;
            // System proxy values fill only the address and port, and only when SistemProxyOkuTut
            // returns a non-empty string. They appear in the disabled group box.
            if (rdbtn_SistemProxy.Checked && proxyIslemNesne.SistemProxyOkuTut() != "")
            {
                proxyIslemNesne.SistemProxyOku(txt_Proxy, txt_Port);
            }
        }

        private void btn_Kaydet_Click(object sender, EventArgs e)
        {
            if (rdbtn_KayitliProxy.Checked)
            {
                // The password is kept untrimmed, unlike the other fields. The button's Name
                // becomes the preference that the Load switch matches.
                proxyIslemNesne.KayitliProxyiDosyayaYaz(txt_Proxy.Text.Trim(), txt_Port.Text.Trim(), txt_KullaniciAdi.Text.Trim(), txt_Sifre.Text, rdbtn_KayitliProxy.Name);
            }
            else
            {
                proxyIslemNesne.ProxyTercihYaz(rdbtn_SistemProxy.Checked ? rdbtn_SistemProxy : rdbtn_ProxyYok);
            }
            MessageBox.Show("Proxy ayarlarınız kaydedilmiştir. Ayarlarınız uygulama yeniden başlatıldığında geçerli olacaktır.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }
    }
}
