/*
 * Calls the activation service started by TestOrtami through the controller's own binding and
 * endpoint. The reported version must equal the program's version, and an SMS request with a wrong
 * password must return error code 1001 in exVal instead of throwing.
 */
using Xunit;

namespace TaltaFen.Tests
{
    [Collection("PALMA")]
    public class ServisTests
    {
        [Fact]
        public void IstemciStandInServisindenCevapAlirVeYanlisParolayiReddeder()
        {
            csKontrollerSinifi kontroller = new csKontrollerSinifi();
            PALMAWS.SertifikaAktivasyonClient istemci = new PALMAWS.SertifikaAktivasyonClient(kontroller.bindingAktivBlok, kontroller.endPointAktivBlok);

            Assert.Equal(kontroller.surumNo, istemci.guncelPalmaVersiyonuAl().strVal);

            PALMAWS.platanResponse cevap = istemci.sertifikaAktivasyonSMSGonder(kontroller.PalmaWsKullaniciAdi, "yanlis", "", "", "0000000000000000");
            Assert.NotNull(cevap.exVal);
            Assert.Equal(1001, cevap.exVal.hataKodu);
        }
    }
}
