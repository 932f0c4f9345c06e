/*
 * Reads and writes licence data on Wibukey boxes through a WIBUKEYLib object whose cursors over
 * subsystems, boxes and entries are shared by every method. A box is accepted only when its first
 * entry has the firm code and master user code. ReadWibuInfo() then walks three licence-module
 * entries, XORs their added data with values derived from the box serial, checks an 8-bit CRC and
 * decodes 17 option characters from the next three entries. WriteOptionsText looks the box up,
 * packs 17 characters into three words, writes and commits them, then rereads the box to verify.
 * Because calls move the shared cursors, a method's result depends on where earlier Move calls
 * left them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Algorithms;

namespace Torvavel.Wibukey
{
   class Wibu : IDisposable
   {
      #region wibu access data
      private const int _TorvavelFirmCode = 1476;
      private const int _LocalNetMasterCode = 1025;
      private const int _LicenceModuleUserCode = 997;

      /// <summary>
      /// A character's index in this string is its 6-bit value (0 to 63). IndexOf returns the first
      /// space, so a space encodes as 62 when written.
      /// </summary>
      private const string _OptionCode = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz  ";

      #endregion

      /// <summary>
      /// Every method moves this object's subsystem, box and entry cursors.
      /// </summary>
      private readonly WIBUKEYLib.Wibukey key;
      
      internal Wibu()
      {
         key = new WIBUKEYLib.WibukeyClass();
      }
      
      /// <summary>
      /// As an iterator, this does not touch the hardware until enumeration starts. The using block
      /// calls PurgeAll when the loop ends or when the caller disposes the enumerator early.
      /// </summary>
      internal static IEnumerable<int> GetBoxes()
      {
         // Hack to create a disposable object.  why do it?  why do a lot of things? 
         using ( var myWibu = new Wibu() )
         {
            // need to iterate locally to keep the myWibu instance so
            // it won't be disposed too early...iterating over the method result
            // directly doesn't work.  whatever.
            foreach ( int i in myWibu.GetBoxesInternal() )
            {
               yield return i;
            }
         }
      }

      /// <summary>
      /// Returns the first box whose decoded serial matches, or WibuInfo.Empty. On a match it
      /// leaves the box cursor on that box, and WriteOptionsText relies on that.
      /// </summary>
      internal WibuInfo ReadWibuInfo(int torvavelSerialNumber)
      {
         key.UsedSubsystem.Purge();
         key.UsedSubsystem.MoveType = WIBUKEYLib.SubsystemMoveType.SUB_MOVE_ALL;
         key.UsedSubsystem.MoveFirst();

         key.UsedWibuBox.MoveType = WIBUKEYLib.MoveType.WBB_MOVE_ALL;
         key.UsedWibuBox.MoveFirst();

         while (!key.UsedWibuBox.EOF)
         {
            // ReadWibuInfo() advances the entry cursor, so each box is re-read from its first
            // entry.
            key.UsedBoxEntry.MoveFirst();
            if (key.UsedBoxEntry.FirmCode == _TorvavelFirmCode)
            {
               if (key.UsedBoxEntry.UserCode == _LocalNetMasterCode)
               {
                  var wibuInfo = ReadWibuInfo();
                  if (wibuInfo != null && wibuInfo.TorvavelSerialNumber == torvavelSerialNumber)
                  {
                     return wibuInfo;
                  }
               }
            }
            key.UsedWibuBox.MoveNext();
         }
         return WibuInfo.Empty;
      }
      internal void WriteOptionsText(int torvavelSerialNumber, string value)
      {
         WibuInfo wibuInfo = ReadWibuInfo(torvavelSerialNumber);

         if (wibuInfo.TorvavelSerialNumber != torvavelSerialNumber)
            throw new WibuException("Box not found!");

         // Seventeen characters fill six, six and five 6-bit slots across three words.
         if (value.Length != 17)
            throw new WibuException("Text length not correct!");

         ulong[] optionCode = new ulong[3];
         int i, Fi, Zi;
         for (i = 0; i < 17; i++)
         {
            Fi = _OptionCode.IndexOf(value[i]);
            // Characters 0-5 go to word 0, 6-11 to word 1 and 12-16 to word 2.
            Zi = i / 6;
            if (Fi < 0)
               throw new WibuException("Illigal charakter!");
            // Each character shifts the word left by 6 and appends its value. For example, "A"
            // (index 10) then "1" (index 1) gives (10 << 6) | 1 = 641.
            optionCode[Zi] = (optionCode[Zi] << 6) | ((ulong)Fi & 63);
         }
         // Word 2 holds only five characters. The extra shift puts them in the same top slots that
         // a six-character word uses, with the lowest slot zero, which is the layout addOptionText
         // reads with Count 5.
         optionCode[2] <<= 6;

         key.UsedBoxEntry.MoveType = WIBUKEYLib.RemoteMoveType.BXE_MOVE_NO_SYS;

         // Entries are addressed by index under BXE_MOVE_NO_SYS, and each is written only when its
         // Type is 2.
         key.UsedBoxEntry.Index = 5;
         key.UsedBoxEntry.MoveToIndex();
         if (key.UsedBoxEntry.Type == 2)
         {
            key.UsedBoxEntry.UserDataLow = (int)optionCode[0];
            // Low takes bits 0-31 and High takes bits 32-39. A six-character word uses 36 bits, so
            // for example 0x912345678 writes Low 0x12345678 and High 9.
            key.UsedBoxEntry.UserDataHigh = (int)((optionCode[0] & 0xFF00000000) >> 32);
            key.UsedBoxEntry.Modify();
         }
         key.UsedBoxEntry.Index = 6;
         key.UsedBoxEntry.MoveToIndex();
         if (key.UsedBoxEntry.Type == 2)
         {
            key.UsedBoxEntry.UserDataLow = (int)optionCode[1];
            key.UsedBoxEntry.UserDataHigh = (int)((optionCode[1] & 0xFF00000000) >> 32);
            key.UsedBoxEntry.Modify();
         }
         key.UsedBoxEntry.Index = 10;
         key.UsedBoxEntry.MoveToIndex();
         if (key.UsedBoxEntry.Type == 2)
         {
            key.UsedBoxEntry.UserDataLow = (int)optionCode[2];
            key.UsedBoxEntry.UserDataHigh = (int)((optionCode[2] & 0xFF00000000) >> 32);
            key.UsedBoxEntry.Modify();
         }
         // After the commit, the box is read back and the decoded text must equal value exactly,
         // or a WibuException is thrown.
         key.UsedSubsystem.CompleteBoxModify();

         WibuInfo tmp = ReadWibuInfo(torvavelSerialNumber);
         if (tmp.TorvavelSerialNumber != torvavelSerialNumber)
            throw new WibuException("Box not found!");

         if (tmp.OptionText != value)
            throw new WibuException("Error on programming box!");
      }

      /// <summary>
      /// Follows the same box walk as ReadWibuInfo(int) but without Purge. Boxes whose entries fail
      /// the checks come back as WibuInfo.Empty and are yielded as serial 0.
      /// </summary>
      private IEnumerable<int> GetBoxesInternal()
      {
         key.UsedSubsystem.MoveType = WIBUKEYLib.SubsystemMoveType.SUB_MOVE_ALL;
         key.UsedSubsystem.MoveFirst();

         key.UsedWibuBox.MoveType = WIBUKEYLib.MoveType.WBB_MOVE_ALL;
         key.UsedWibuBox.MoveFirst();

         while (!key.UsedWibuBox.EOF)
         {
            key.UsedBoxEntry.MoveFirst();
            if (key.UsedBoxEntry.FirmCode == _TorvavelFirmCode)
            {
               if (key.UsedBoxEntry.UserCode == _LocalNetMasterCode)
               {
                  var wibuInfo = ReadWibuInfo();
                  if (wibuInfo != null)
                  {
                     var torvavelSerialNumber = wibuInfo.TorvavelSerialNumber;
                     yield return torvavelSerialNumber;
                  }
               }
            }
            key.UsedWibuBox.MoveNext();
         }
      }

      /// <summary>
      /// Expects the box cursor on a box. It reads, in order, the master entry, three
      /// licence-module entries with added data, and three entries of option text. Any missing
      /// entry, code mismatch or CRC mismatch returns Empty.
      /// </summary>
      private WibuInfo ReadWibuInfo()
      {
         int TestCode;
         Crc8 Crc = new Crc8();
         byte ReadCrc;
         int i;
         int ii;
            int cc;

            string portName = key.UsedWibuBox.PortName;
            int wibuSN = key.UsedWibuBox.SerialLow;
            // The CRC covers the box serial's four bytes followed by the three decoded values, in
            // BitConverter's byte order.
            Crc.AddRange(BitConverter.GetBytes(wibuSN));
            key.UsedBoxEntry.MoveFirst();
            if (key.UsedBoxEntry.FirmCode != _TorvavelFirmCode || key.UsedBoxEntry.UserCode != _LocalNetMasterCode)
               return WibuInfo.Empty;
            key.UsedBoxEntry.MoveNext();
            if (key.UsedBoxEntry.FirmCode != _TorvavelFirmCode || key.UsedBoxEntry.UserCode != _LicenceModuleUserCode)
               return WibuInfo.Empty;
            if (key.UsedBoxEntry.HasAddedDataEntry)
            {
               key.UsedAddedEntry.MoveToAddedDataEntry();
               TestCode = wibuSN | 1312901965;
               // The first decoded value, cc, becomes the Torvavel serial number and also feeds
               // the masks for the next two values.
               cc = key.UsedAddedEntry.AddedDataLow ^ TestCode;
               // The stored CRC is assembled from 4 bits of the first entry's high data, placed at
               // bits 0-3, plus 2 bits from each following entry at bits 4-5 and 6-7.
               ReadCrc = (byte)(key.UsedAddedEntry.AddedDataHigh & 15);
               Crc.AddRange(BitConverter.GetBytes(cc));
            }
            else
               return WibuInfo.Empty;
            key.UsedBoxEntry.MoveNext();
            if (key.UsedBoxEntry.FirmCode != _TorvavelFirmCode || key.UsedBoxEntry.UserCode != _LicenceModuleUserCode)
               return WibuInfo.Empty;
            if (key.UsedBoxEntry.HasAddedDataEntry)
            {
               key.UsedAddedEntry.MoveToAddedDataEntry();
               TestCode = cc | 1299664486;
               i = key.UsedAddedEntry.AddedDataLow ^ TestCode;
               ReadCrc |= (byte)((key.UsedAddedEntry.AddedDataHigh & 3) << 4);
               Crc.AddRange(BitConverter.GetBytes(i));
            }
            else
               return WibuInfo.Empty;
            key.UsedBoxEntry.MoveNext();
            if (key.UsedBoxEntry.FirmCode != _TorvavelFirmCode || key.UsedBoxEntry.UserCode != _LicenceModuleUserCode)
               return WibuInfo.Empty;
            if (key.UsedBoxEntry.HasAddedDataEntry)
            {
               key.UsedAddedEntry.MoveToAddedDataEntry();
               TestCode = cc | 1181892937;
               ii = key.UsedAddedEntry.AddedDataLow ^ TestCode;
               ReadCrc |= (byte)((key.UsedAddedEntry.AddedDataHigh & 3) << 6);
               Crc.AddRange(BitConverter.GetBytes(ii));
            }
            else
               return WibuInfo.Empty;
            if (ReadCrc != Crc.Crc)
               return WibuInfo.Empty;
            else
            {
               var tt = new StringBuilder();
               key.UsedBoxEntry.MoveNext();
               // The mask on UserDataLow stops a negative int from sign-extending over the high
               // half.
               addOptionText((((ulong)key.UsedBoxEntry.UserDataHigh) << 32) | ((ulong)key.UsedBoxEntry.UserDataLow & 0xFFFFFFFF), tt, 6);
               key.UsedBoxEntry.MoveNext();
               addOptionText((((ulong)key.UsedBoxEntry.UserDataHigh) << 32) | ((ulong)key.UsedBoxEntry.UserDataLow & 0xFFFFFFFF), tt, 6);
               key.UsedBoxEntry.MoveNext();
               addOptionText((((ulong)key.UsedBoxEntry.UserDataHigh) << 32) | ((ulong)key.UsedBoxEntry.UserDataLow & 0xFFFFFFFF), tt, 5);

               var optionsText = tt.ToString();
               // OptionsCode puts the third decoded value in the upper 32 bits and ORs in the
               // second.
               return new WibuInfo(wibuSN, cc, ((long)ii << 32) | i, portName, optionsText);
            }
      }
      /// <summary>
      /// Emits Count characters from the top 6-bit slots down, starting at bits 30-35. Count 6
      /// reads slots 5 to 0, and Count 5 reads slots 5 to 1.
      /// </summary>
      private static void addOptionText(ulong Code, System.Text.StringBuilder OptionText, int Count)
      {
         for (int i = 5; i >= 6 - Count; i--)
         {
            ulong l = (Code >> (i * 6)) & 63;
            OptionText.Append(_OptionCode[(int)l]);
         }
      }
      
       /// <summary>
       /// Implemented explicitly, so Dispose is reachable only through IDisposable, as in GetBoxes'
       /// using block.
       /// </summary>
       void IDisposable.Dispose()
       {
          key.PurgeAll();
       }
   }
}
