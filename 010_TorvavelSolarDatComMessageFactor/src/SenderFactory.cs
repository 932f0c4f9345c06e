using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Enum für zuerzeugende Klasse
    /// </summary>
    public enum SenderFormat { SMS = 1, FAX = 2, EMAIL = 3 };

    /// <summary>
    /// Interface für Senderfactory
    /// </summary>
    public interface ISenderFactory
    {
        /// <summary>
        /// Methode zum Erstellen eines ISenderType Objektes aus der Factory
        /// </summary>
        /// <param name="type">Typ des zu erstellenden Objektes</param>
        /// <returns>Neues ISenderType Objekt</returns>
        ISenderType Create(SenderFormat type);

        /// <summary>
        /// Builds the sender from the given server, port, login, TLS flag and sender address
        /// instead of configuration.
        /// </summary>
        ISenderType Create(SenderFormat type, SenderProperties Properties);

    }

    /// <summary>
    /// Interface für alle Objekte erstellt von der SenderFactory
    /// </summary>
    public interface ISenderType
    {
        /// <summary>
        /// MailServer welcher für die Adresse verwendet wird
        /// </summary>
        string MailServer { get; set; }

        /// <summary>
        /// Absender 
        /// </summary>
        string From { get; set; }

        /// <summary>
        /// Empfänger Mailadresse für SMS oder Fax immer Typ=Mailadresse gefordert
        /// </summary>
        string To { set; }

        /// <summary>
        /// Mehrer Empfänger mittels Methode hinzufügen
        /// </summary>
        /// <param name="address">Mailadresse des Empfängers</param>
        void AddToAddress(String address);

        /// <summary>
        /// Sammlung von angefügten Dateien
        /// </summary>
        List<Attachment> Attachments{ get; set;}

        /// <summary>
        /// Mailsubject
        /// </summary>
        string Subject { get; set; }

        /// <summary>
        /// Mailbody
        /// </summary>
        string Body { get; set; }

        /// <summary>
        /// Methode zum wirklichen Verschicken der Maildaten
        /// </summary>
        void Send();
    }
}
