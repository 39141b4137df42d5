/*
 * Main MDI window that opens the activation and unblocking child forms for the card reader
 * selected in the menu combo box. On load it calls
 * csKokAltKokIsleri.kokSertifikalariKontrolEtYukle, runs the csUpdater version check and only then
 * fills the reader list. A single csKontrollerSinifi instance is shared with the updater and every
 * child form. When the reader selection changes, the new index is pushed to any open child form,
 * so children follow the menu choice.
 */
using System;
using System.Windows.Forms;

namespace TaltaFen
{
    public partial class frmAnaEkran : Form
    {
        private csKontrollerSinifi kontrollerSinObj;

        public frmAnaEkran()
        {
            InitializeComponent();
            kontrollerSinObj = new csKontrollerSinifi();
        }

        private void frmAnaEkran_Load(object sender, EventArgs e)
        {
            csKokAltKokIsleri.kokSertifikalariKontrolEtYukle();

            csUpdater updaterObj = new csUpdater(kontrollerSinObj);
            // If surumGuncelmi returns false, the user is told before surumGuncelle is called.
            // Loading then goes on to list the readers after it returns.
            if (!updaterObj.surumGuncelmi())
            {
                MessageBox.Show("Uygulamanın yeni sürümü bulunmaktadır. Güncelleme başlatılacaktır.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                updaterObj.surumGuncelle();
            }

            kontrollerSinObj.takiliOkuyuculariListele(tscmb_Okuyucular);
        }

        private void tsmi_Aktivasyon_Click(object sender, EventArgs e)
        {
            if (!kontrollerSinObj.ComboBoxSecilimi(tscmb_Okuyucular))
            {
                return;
            }
            // This runs before the new form is created and given an MDI parent, so the new form is
            // not among this window's children yet.
            kontrollerSinObj.AcıkFormlarıKapat(this);
            frmAktivasyon aktivasyonFrm = new frmAktivasyon(tscmb_Okuyucular.SelectedIndex, kontrollerSinObj);
            aktivasyonFrm.MdiParent = this;
            aktivasyonFrm.Show();
        }

        private void tsmi_BlokajKaldir_Click(object sender, EventArgs e)
        {
            if (!kontrollerSinObj.ComboBoxSecilimi(tscmb_Okuyucular))
            {
                return;
            }
            kontrollerSinObj.AcıkFormlarıKapat(this);
            frmBlokajKaldir blokajKaldirFrm = new frmBlokajKaldir(tscmb_Okuyucular.SelectedIndex, kontrollerSinObj);
            blokajKaldirFrm.MdiParent = this;
            blokajKaldirFrm.Show();
        }

        private void tsmi_ProxyAyarlari_Click(object sender, EventArgs e)
        {
            // Modal with this form as owner. Per the dialog's own message, saved settings apply
            // only after a restart.
            new frmProxyAyarlari().ShowDialog(this);
        }

        private void tsmi_ServisYenidenBaslat_Click(object sender, EventArgs e)
        {
            // Restarts the Windows Smart Card service first, then the Certificate Propagation
            // service.
            kontrollerSinObj.servisYenidenBaslat("SCardSvr");
            kontrollerSinObj.servisYenidenBaslat("CertPropSvc");
        }

        private void tscmb_Okuyucular_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only frmAktivasyon and frmBlokajKaldir children are updated. SelectedIndex is passed
            // as is, which includes -1 when nothing is selected.
            foreach (Form acikForm in MdiChildren)
            {
                if (acikForm is frmAktivasyon)
                {
                    ((frmAktivasyon)acikForm).setOkuyucuIndex(tscmb_Okuyucular.SelectedIndex);
                }
                else if (acikForm is frmBlokajKaldir)
                {
                    ((frmBlokajKaldir)acikForm).setOkuyucuIndex(tscmb_Okuyucular.SelectedIndex);
                }
            }
        }
    }
}
