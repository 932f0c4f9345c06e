/*
 * Turns an integer message type into a concrete message object. The shorter Create overloads fill
 * in missing dates with the current time and a null parent import, then pass everything to the
 * six-argument version. That version chooses the class with a switch on TEST, SERVICE or
 * ENERGIEREPORT.
 */
using System;
using Torvavel.Solar.DatCom.MessageFactory;


namespace Torvavel.Solar.DatCom.MessageFactory
{
    public class MessageFactory : IMessageFactory
    {
        #region CONSTANTS

        public const int TEST = 1;
        public const int SERVICE = 2;
        public const int ENERGIEREPORT = 3;

        #endregion

        #region METHODS

        /// <summary>
        /// ruft "automatisch" folgende create-Methode, über die Annahme des P.V.-Systems würde eine TagesMail versendet werden so tritt der Fall halt nie in Kraft.
        /// </summary>
        public IMessageType Create(int type, Database.DBPVSystem pvSystem, Database.DBLanguage defaultLanguage)
        {
            //By default the message is send for the current date
            return Create(type, pvSystem, DateTime.Now, DateTime.Now, defaultLanguage);
        }

        /// <summary>
        /// create-Methode für die ServiceMessage im MonatsModus
        /// </summary>
        public IMessageType Create(int type, Database.DBPVSystem pvSystem, DSServiceMessage serviceMessage, Database.DBLanguage defaultLanguage)
        {
            // The type argument is ignored here, so this overload returns a ServiceMessage built
            // from the given dataset no matter which type is passed.
            return new ServiceMessage(pvSystem, serviceMessage, defaultLanguage);
        }

        public IMessageType Create(int type, Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage)
        {
            IMessageType message = Create(type, pvSystem, startDate, endDate, defaultLanguage, null);
            return message;
        }

        public IMessageType Create(int type, Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage, Database.DBImport parentImport)
        {
            IMessageType message = null;
                
            // Only SERVICE receives parentImport. TEST also drops both dates, and ENERGIEREPORT
            // ignores the import.
            switch (type)
            {
                
                case TEST:
                    message = new TestMessage(pvSystem, defaultLanguage);
                    break;
                case SERVICE:
                    message = new ServiceMessage(pvSystem, startDate, endDate, defaultLanguage,parentImport);
                    break;
                case ENERGIEREPORT:
                    message = new EnergieReportMessage(pvSystem, startDate, endDate, defaultLanguage);
                    break;
                default:
                    // Any type value other than 1, 2 or 3 ends up here and throws instead of
                    // returning null.
                    throw new Exception("Unknown Message Type!");

            }
            return message;

        }

        #endregion

    }

}
