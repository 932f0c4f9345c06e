using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using System;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Factoryklasse für die Erstellung von PVMessage Objekten
    /// </summary>
    public interface IMessageFactory
    {
        /// <summary>
        /// Erstellung von einem PVMessageobjekt vom per Parameter angegebenen Typ
        /// Messages vom Typ ServiceMessage und Ertragsvergleich
        /// </summary>
        /// <param name="type">Nach zu erstellendem Message</param>
        /// <param name="pvSystem">Zu verwendende Anlage</param>
        /// <param name="serviceMessage">Daten der Servicemeldung</param>
        /// <param name="defaultLanguage">Defaultsprache</param>
        /// <returns>Neues IMssageType Objekt</returns>
        IMessageType Create(int type, DBPVSystem pvSystem, DSServiceMessage serviceMessage, DBLanguage defaultLanguage);

        /// <summary>
        /// Erstellung von einem PVMessageobjekt vom per Parameter angegebenen Typ
        /// Messages vom Typ Ertragsvergleich
        /// </summary>
        /// <param name="type">Nach zu erstellendem Message</param>
        /// <param name="pvSystem">Zu verwendende Anlage</param>
        /// <param name="defaultLanguage">Defaultsprache</param>
        /// <returns>Neues IMssageType Objekt</returns>
        IMessageType Create(int type, DBPVSystem pvSystem, DBLanguage defaultLanguage);

        /// <summary>
        /// Erstellung von einem PVMessageobjekt vom per Parameter angegebenen Typ
        /// Messages vom Typ ServiceMessage und Ertragsvergleich
        /// </summary>
        /// <param name="type">Nach zu erstellendem Message</param>
        /// <param name="pvSystem">Zu verwendende Anlage</param>
        /// <param name="startDate">Startdatum der Periode</param>
        /// <param name="endDate">Enddatum der Periode</param>
        /// <param name="defaultLanguage">Defaultsprache</param>
        /// <returns>Neues IMssageType Objekt</returns>
        IMessageType Create(int type, DBPVSystem pvSystem, DateTime startDate, DateTime endDate, DBLanguage defaultLanguage);

        /// <summary>
        /// Erstellung von einem PVMessageobjekt vom per Parameter angegebenen Typ
        /// Messages vom Typ ServiceMessage und Ertragsvergleich
        /// </summary>
        /// <param name="type">Nach zu erstellendem Message</param>
        /// <param name="pvSystem">Zu verwendende Anlage</param>
        /// <param name="startDate">Startdatum der Periode</param>
        /// <param name="endDate">Enddatum der Periode</param>
        /// <param name="defaultLanguage">Defaultsprache</param>
        /// <param name="parentImport">Import vom welchem die Message erstellt wird</param>
        /// <returns>Neues IMssageType Objekt</returns>
        IMessageType Create(int type, DBPVSystem pvSystem, DateTime startDate, DateTime endDate, DBLanguage defaultLanguage, DBImport parentImport);
    }

    /// <summary>
    /// Interface für Objekte erstellt von der Factory
    /// </summary>
    public interface IMessageType
    {
        /// <summary>
        /// Verschicken des Objektes mittels Mail auf SMS
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendSMS();

        /// <summary>
        /// Verschicken des Objektes mittels Mail auf FAX
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendFax();

        /// <summary>
        /// Verschicken des Objektes mittels Mail
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendEmail();

        /// <summary>
        /// Verschicken des Objektes mittels Mail auf SMS
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendSMS(String EMail);

        /// <summary>
        /// Verschicken des Objektes mittels Mail auf FAX
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendFax(String EMail);

        /// <summary>
        /// Verschicken des Objektes mittels Mail
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        bool SendEmail(String EMail);

        /// <summary>
        /// Startdatum des auszuwertenden Zeitraums
        /// </summary>
        DateTime StartDate { get;}

        /// <summary>
        /// Enddatum des auszuwertenden Zeitraums
        /// </summary>
        DateTime EndDate {get;}

        /// <summary>
        /// Anzeigen ob ein Message daraus häzugefügt wurde
        /// </summary>
        bool HasMessage { get; }


        /// <summary>
        /// When set, it replaces the configured sender settings for this message; the AUTH tests
        /// set it before SendEmail.
        /// </summary>
        SenderProperties Properties
        {
            get;
            set;
        }

    }
}
