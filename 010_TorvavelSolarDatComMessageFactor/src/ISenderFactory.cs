/*
 * Maps a SenderFormat to a new sender instance. Without properties it builds SMS, fax and e-mail
 * senders; with SenderProperties it builds only e-mail senders. Any other format throws a plain
 * Exception.
 */
using System;

using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    class SenderFactory : ISenderFactory
    {
        public ISenderType Create(SenderFormat type)
        {
            ISenderType s =  null;

            switch (type)
            {
                case SenderFormat.SMS:
                    s = new SmsSender();
                    break;
                case SenderFormat.FAX:
                    s = new FaxSender();
                    break;
                case SenderFormat.EMAIL:
                    s = new EmailSender();
                    break;
                default:
                    throw new Exception("Unknown Sender Type!");
            }

            return s;
        }

        /// <summary>
        /// Only EmailSender takes properties, so the SMS and fax formats throw here.
        /// </summary>
        public ISenderType Create(SenderFormat type, SenderProperties Properties)
        {
            ISenderType s = null;

            if (type==SenderFormat.EMAIL)
            {
                s = new EmailSender(Properties);
            }
            else
            {
                throw new Exception("Unknown Sender Type!");
            }

            return s;
        }
    }

}
