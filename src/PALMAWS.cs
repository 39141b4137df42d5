/*
 * Declares the SOAP client for the certificate activation service: a WCF contract of five
 * operations, the data contracts of their replies, and a ClientBase proxy that passes each call
 * unchanged to its channel. Every SOAP action is the shared urn namespace, a slash and the
 * operation name, and the data contracts use that same namespace, so changing csServisSabitleri.Ad
 * changes every message. Each operation returns a platanResponse in which exVal holds an error
 * code and message next to the intVal, objVal and strVal result fields. The caller supplies the
 * binding and endpoint address.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TaltaFen.PALMAWS
{
    // Sertifika aktivasyon web servisinin istemcisi (SOAP 1.1, document/literal).
    [ServiceContract(Namespace = csServisSabitleri.Ad)]
    public interface SertifikaAktivasyon
    {
        /// <summary>
        /// ReplyAction "*" makes the client accept a reply with any action. Naming the return part
        /// "return" makes WCF read the result from an element of that name rather than its default,
        /// sertifikaAktivasyonSMSGonderResult. The other four operations follow the same pattern.
        /// </summary>
        [OperationContract(Action = csServisSabitleri.Ad + "/sertifikaAktivasyonSMSGonder", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        platanResponse sertifikaAktivasyonSMSGonder(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo);

        [OperationContract(Action = csServisSabitleri.Ad + "/sertifikaAktivasyonBildir", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        platanResponse sertifikaAktivasyonBildir(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo);

        [OperationContract(Action = csServisSabitleri.Ad + "/pukSeedAl", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        platanResponse pukSeedAl(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo, string smsOnayKodu);

        [OperationContract(Action = csServisSabitleri.Ad + "/sertifikaAktivasyonBildirPUK", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        platanResponse sertifikaAktivasyonBildirPUK(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo);

        [OperationContract(Action = csServisSabitleri.Ad + "/guncelPalmaVersiyonuAl", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        platanResponse guncelPalmaVersiyonuAl();
    }

    static class csServisSabitleri
    {
        public const string Ad = "urn:SertifikaAktivasyon";
    }

    /// <summary>
    /// No member sets Order, so DataContractSerializer writes and reads them in alphabetical order:
    /// exVal, intVal, objVal, strVal. Renaming a field changes both its element name and its
    /// position in the message.
    /// </summary>
    [DataContract(Namespace = csServisSabitleri.Ad)]
    public class platanResponse
    {
        [DataMember]
        public platanException exVal;
        [DataMember]
        public int intVal;
        [DataMember]
        public object objVal;
        [DataMember]
        public string strVal;
    }

    [DataContract(Namespace = csServisSabitleri.Ad)]
    public class platanException
    {
        [DataMember]
        public int hataKodu;
        [DataMember]
        public string hataMesaji;
    }

    /// <summary>
    /// ClientBase creates Channel on first use. Once that channel has faulted, this instance keeps
    /// throwing, so the caller must build a new client.
    /// </summary>
    public class SertifikaAktivasyonClient : ClientBase<SertifikaAktivasyon>, SertifikaAktivasyon
    {
        public SertifikaAktivasyonClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public platanResponse sertifikaAktivasyonSMSGonder(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo)
        {
            return Channel.sertifikaAktivasyonSMSGonder(kullaniciAdi, parola, tcKimlikNo, sertifikaSeriNo, kartSeriNo);
        }

        public platanResponse sertifikaAktivasyonBildir(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo)
        {
            return Channel.sertifikaAktivasyonBildir(kullaniciAdi, parola, tcKimlikNo, sertifikaSeriNo, kartSeriNo);
        }

        public platanResponse pukSeedAl(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo, string smsOnayKodu)
        {
            return Channel.pukSeedAl(kullaniciAdi, parola, tcKimlikNo, sertifikaSeriNo, kartSeriNo, smsOnayKodu);
        }

        public platanResponse sertifikaAktivasyonBildirPUK(string kullaniciAdi, string parola, string tcKimlikNo, string sertifikaSeriNo, string kartSeriNo)
        {
            return Channel.sertifikaAktivasyonBildirPUK(kullaniciAdi, parola, tcKimlikNo, sertifikaSeriNo, kartSeriNo);
        }

        public platanResponse guncelPalmaVersiyonuAl()
        {
            return Channel.guncelPalmaVersiyonuAl();
        }
    }
}
