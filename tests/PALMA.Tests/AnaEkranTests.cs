/*
 * Checks that the main window lists one reader for each virtual card, and that the activation form
 * opened from the menu carries the index of the chosen reader.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class AnaEkranTests
    {
        [Fact]
        public void AnaEkranOkuyuculariListelerVeSecilenOkuyucuIcinAktivasyonuAcar()
        {
            frmAnaEkran ana = new frmAnaEkran();
            try
            {
                Assert.Empty(TestOrtami.Mesajlar(ana.Show));
                ToolStripComboBox okuyucular = TestOrtami.Alan<ToolStripComboBox>(ana, "tscmb_Okuyucular");
                Assert.Equal(new[] { "Sanal Kart Okuyucu 1", "Sanal Kart Okuyucu 2" }, okuyucular.Items.Cast<string>());

                // Index 1 is the second reader, and the activation form's indexDegisken field must
                // hold that same 1.
                okuyucular.SelectedIndex = 1;
                Assert.Empty(TestOrtami.Mesajlar(TestOrtami.Alan<ToolStripMenuItem>(ana, "tsmi_Aktivasyon").PerformClick));
                frmAktivasyon aktivasyon = Assert.IsType<frmAktivasyon>(Assert.Single(ana.MdiChildren));
                Assert.Equal(1, TestOrtami.Alan<int>(aktivasyon, "indexDegisken"));
            }
            finally
            {
                ana.Close();
            }
        }
    }
}
