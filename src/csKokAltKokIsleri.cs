/*
 * Loads two root and two intermediate certificates from fixed file names in the current working
 * directory. Each is added to the local machine's Root or CertificateAuthority store unless that
 * store already holds a valid certificate with the same serial number. Roots and intermediates are
 * handled in two passes, each opening its own store read-write, searching it, adding to it and
 * closing it. Progress and errors go to the console, and the result is true only when no step
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace TaltaFen
{
    class csKokAltKokIsleri
    {
        /// <summary>
        /// çalışma klasöründeki kök ve alt kök sertifikalarını okur,
        /// yerel makine sertifika depolarında yoksa ekler.
        /// </summary>
        /// <returns>işlem sonucu</returns>
        public static bool kokSertifikalariKontrolEtYukle()
        {
            try
            {
                Console.WriteLine("------kok alt kok yukleme fk-------");
                List<X509Certificate2> kokSertifikalar = new List<X509Certificate2>();
                List<X509Certificate2> altKokSertifikalar = new List<X509Certificate2>();
                Console.WriteLine("Yol: " + Directory.GetCurrentDirectory());
                // Paths are joined with a backslash to the working directory, so the files must
                // sit directly in it; a missing or unreadable file throws here, before any store
                // is opened, and the method returns false.
                X509Certificate2 acikAltKok = new X509Certificate2(Directory.GetCurrentDirectory() + @"\194_TURKTRUST_Elektronik_Sertifika_Hizmet_Saglayicisi_h7.crt");
                X509Certificate2 nitelikliAltKok = new X509Certificate2(Directory.GetCurrentDirectory() + @"\196_TURKTRUST_Nitelikli_Elektronik_Sertifika_Hizmetleri_h7.crt");
                X509Certificate2 acikKok = new X509Certificate2(Directory.GetCurrentDirectory() + @"\TURKTRUST_Elektronik_Sertifika_Hizmet_Saglayicisi_h4.crt");
                X509Certificate2 nitelikliKok = new X509Certificate2(Directory.GetCurrentDirectory() + @"\TURKTRUST_Nitelikli_Elektronik_Sertifika_Hizmetleri_h4.crt");
                Console.WriteLine("kokler klasorden bulundu");
                kokSertifikalar.Add(acikKok);
                kokSertifikalar.Add(nitelikliKok);
                altKokSertifikalar.Add(acikAltKok);
                altKokSertifikalar.Add(nitelikliAltKok);

                Console.WriteLine("kok listesi uzunluk :" + kokSertifikalar.Count);
                Console.WriteLine("alt kok listesi uzunluk :" + altKokSertifikalar.Count);

                X509Store kokSertifikaStore = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                kokSertifikaStore.Open(OpenFlags.ReadWrite);
                X509Certificate2Collection kokSertifikalarStore = kokSertifikaStore.Certificates;
                Console.WriteLine("kokSertifikaStore: " + kokSertifikaStore.Name);
                Console.WriteLine("kokSertifikalar sayisi:" + kokSertifikalarStore.Count);
                foreach (var item in kokSertifikalar)
                {
                    // Matching is by serial number alone, and validOnly true means a present but
                    // invalid certificate does not count, so the certificate from the file is
                    // added in that case too.
                    if (kokSertifikalarStore.Find(X509FindType.FindBySerialNumber, item.SerialNumber, true).Count <= 0)
                    {
                        Console.WriteLine(String.Format("BULUNAN : {0} ", item.Issuer));
                        kokSertifikaStore.Add(item);
                        Console.WriteLine(String.Format("EKLENEN :{0} ", item.Issuer));
                    }
                }
                kokSertifikaStore.Close();
                kokSertifikalarStore.Clear();

                // Intermediates go to the CertificateAuthority store under the same rule as the
                // roots.
                X509Store altKokSertifikaStore = new X509Store(StoreName.CertificateAuthority, StoreLocation.LocalMachine);
                altKokSertifikaStore.Open(OpenFlags.ReadWrite);
                X509Certificate2Collection altKokSertifikaStoreSertifikalar = altKokSertifikaStore.Certificates;
                Console.WriteLine("altKokSertifikaStore: " + altKokSertifikaStore.Name);
                Console.WriteLine("altKokSertifikalar sayisi:" + altKokSertifikaStoreSertifikalar.Count);
                foreach (var item in altKokSertifikalar)
                {
                    // Same serial-number and validity test as for the roots.
                    if (altKokSertifikaStoreSertifikalar.Find(X509FindType.FindBySerialNumber, item.SerialNumber, true).Count <= 0)
                    {
                        Console.WriteLine(String.Format("BULUNAN : {0} ", item.Issuer));
                        altKokSertifikaStore.Add(item);
                        Console.WriteLine(String.Format("EKLENEN :{0} ", item.Issuer));
                    }
                }
                altKokSertifikaStore.Close();
                altKokSertifikaStoreSertifikalar.Clear();

                return true;
            }
            catch (Exception ex)
            {
                // Certificates added before a failure stay in their store; the inner exception's
                // message is printed only when one exists.
                Console.WriteLine("ex : " + ex.Message);
                Console.WriteLine("ex in : " + (ex.InnerException != null ? ex.InnerException.Message : ""));
                return false;
            }

        }
    }
}
