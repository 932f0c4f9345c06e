/*
 * WibuException carries a message for failed Wibu lookups and writes. WibuInfo is an immutable
 * record of a decoded box.
 */
using System;

namespace Torvavel.Wibukey
{
   // simple exception class that occur on any fault in Wibukey class
   class WibuException : Exception
   {
      public WibuException(string message) : base(message) {}
   }


   class WibuInfo
   {
      public readonly int WibuSerialNumber;
      public readonly int TorvavelSerialNumber;
      public readonly long OptionsCode;
      public readonly string Port;
      public readonly string OptionText;
      public WibuInfo(int wibuSerialNumber, int torvavelSerialNumber, long optionsCode, string port, string optionText)
      {
         WibuSerialNumber = wibuSerialNumber;
         TorvavelSerialNumber = torvavelSerialNumber;
         OptionsCode = optionsCode;
         Port = port;
         OptionText = optionText;
      }
      /// <summary>
      /// Returned when no valid box matches. Its serial numbers are 0 and its strings are empty.
      /// </summary>
      public static readonly WibuInfo Empty = new WibuInfo(0, 0, 0, string.Empty, string.Empty);
   }
}
