using System;
using System.Net.Mail;
using System.Text;
using Torvavel.LocalNetV3.Shared.Algorithms;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// The mail that hands a plant's downloaded log (Logfile.txt, attached by frmDownload) to
    /// SolarWeb. SolarWeb tells the plants apart by the datalogger id in the subject; the CRC16
    /// (ANSI) of the datalogger id and the sender address, as four hex digits, lets it check that
    /// the mail comes from the address registered for that logger.
    /// </summary>
    public class SolarwebMail
    {
        /// <summary>
        /// A new message with subject "SolarWeb &lt;dataloggerID&gt; &lt;CRC16&gt;"; the caller adds
        /// sender, recipient and attachment.
        /// </summary>
        public MailMessage CalculateCRC16(string dataloggerID, string senderAddress)
        {
            Crc16 crc = new Crc16();
            crc.Reset();
            crc.Add(Encoding.ASCII.GetBytes((dataloggerID ?? "") + (senderAddress ?? "")));
            MailMessage msg = new MailMessage();
            msg.Subject = String.Format("SolarWeb {0} {1:X4}", dataloggerID, crc.Value & 0xFFFF);
            msg.SubjectEncoding = Encoding.UTF8;
            msg.Body = msg.Subject;
            return msg;
        }
    }
}
