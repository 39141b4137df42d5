/*
 * Exercises card reader handling against virtual card files in the environment's cards folder. A
 * session opened on a chosen slot must settle on the library of the card in that slot. A reader
 * with a blank name must be left out of the reader list, and choosing a reader must then be
 * refused with one message.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SmartcardLibraryWrapper;
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class KartTests
    {
        readonly TestOrtami ortam;

        public KartTests(TestOrtami ortam)
        {
            this.ortam = ortam;
        }

        [Fact]
        public void OturumDenemesiIkinciKutuphaneninKartindaOKutuphaneyiBulur()
        {
            csKontrollerSinifi kontroller = new csKontrollerSinifi();
            // The slot is the index of the akisp11.dll card file among the .kart files of the
            // cards folder.
            int ikinciKartinYuvasi = Array.IndexOf(Directory.GetFiles(ortam.KartKlasoru, "*.kart"), ortam.KartDosyasi("akisp11.dll"));
            // Confirms the library is second in the list, so the session attempt has to go past
            // the first library to find it.
            Assert.Equal("akisp11.dll", kontroller.arrInitDlller[1]);

            Assert.True(kontroller.InitEnvirKontrolOpenSession(ikinciKartinYuvasi));
            Assert.Equal("akisp11.dll", kontroller.firmaDLL);
            kontroller.formKapanirken();
        }

        [Fact]
        public void AdsizOkuyucuListelenmezVeSecimReddedilir()
        {
            string bosKlasor = Path.Combine(ortam.Klasor, "bos");
            Directory.CreateDirectory(bosKlasor);
            // The one slot there has a blank description, so it is skipped.
            SanalKart adsizKart = SanalKart.Oku(ortam.KartDosyasi("akisp11.dll"));
            adsizKart.OkuyucuAdi = " ";
            // The file is saved in a new empty folder, so once the variable points there it is the
            // only card that the listing sees.
            adsizKart.Dosya = Path.Combine(bosKlasor, "adsiz.kart");
            adsizKart.Kaydet();
            Environment.SetEnvironmentVariable(SanalKart.KlasorDegiskeni, bosKlasor);
            try
            {
                csKontrollerSinifi kontroller = new csKontrollerSinifi();
                ToolStripComboBox okuyucular = new ToolStripComboBox();
                kontroller.takiliOkuyuculariListele(okuyucular);
                Assert.Empty(okuyucular.Items);
                bool secildi = true;
                Assert.Contains("yukarıdaki menüden", Assert.Single(TestOrtami.Mesajlar(() => secildi = kontroller.ComboBoxSecilimi(okuyucular))));
                Assert.False(secildi);
            }
            finally
            {
                // The variable is pointed back at the shared cards folder even when an assertion
                // fails, because later tests read their cards through it.
                Environment.SetEnvironmentVariable(SanalKart.KlasorDegiskeni, ortam.KartKlasoru);
            }
        }
    }
}
