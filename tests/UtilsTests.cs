using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// 013 Utils and the Resource files it reads: the device catalogue, the units and channels
    /// the import converts with, and the hex and input rules the forms and the import use.
    /// </summary>
    [TestFixture]
    public class UtilsTests
    {
        private const string XmlPrefix = "Torvavel.Solar.DatCom.Resource.XML.";

        /// <summary>The groups ChannelFactory (003) has a decoder for; any other group stops an import.</summary>
        private static readonly string[] ImportGroups =
        {
            "Sensorkarte", "Wechselrichter", "ZentralWechselrichter", "Wechselrichter_IGPlus_1Phasig",
            "Wechselrichter_IGPlus_2Phasig", "Wechselrichter_IGPlus_3Phasig", "Busmaster", "Interface",
            "LocalNet Server", "Programm", "Groszanzeigen", "Strangkontrolle"
        };

        [Test]
        public void InverterNodeTypeResolvesToItsDeviceAndGroup()
        {
            DeviceFactory factory = new DeviceFactory(ResourceXML.GetXML(XmlPrefix + "Devices.xml"));

            // node type 0x6A = 106 lies in the inverter range 96..195; device type 0xD4 = 212
            Device device = factory.getDevice("6A", "D4");
            Assert.AreEqual("Wechselrichter_IGPlus_3Phasig", device.Group);
            Assert.AreEqual(96, device.MinValue);
            Assert.Greater(device.PowerOutput, 0);
            // the import forces device type FE for the datalogger
            Assert.AreEqual("Busmaster", factory.getDevice(1, 0xFE).Group);
            // a node type outside every range has no device
            Assert.Throws<NullReferenceException>(() => factory.getDevice(200, 0xD4));

            foreach (XmlNode group in factory.XmlDoc.SelectNodes("Devices/NT/DT/group"))
            {
                CollectionAssert.Contains(ImportGroups, group.InnerText);
            }
        }

        [Test]
        public void EveryChannelConvertsWithAKnownUnit()
        {
            DataUnitFactory units = new DataUnitFactory(ResourceXML.GetXML(XmlPrefix + "DataUnits.xml"));
            XmlDocument channels = ResourceXML.GetXML(XmlPrefix + "kanaele.xml");

            // inverters log energy in Ws; the import stores Wh
            DataUnit energy = units.getDataUnit("1", "Ws");
            Assert.AreEqual(1.0, 3600 * energy.ConversionFactor, 1e-9);
            DataUnit kWh = units.getDataUnit("1", "7");
            Assert.AreEqual("kWh", kWh.Name);
            // each unit keeps its own factor after others are made (charts keep units for later)
            Assert.AreEqual(1.0, units.getDataUnit("1", "4").ConversionFactor);
            Assert.AreEqual(1000.0, kWh.ConversionFactor);

            foreach (XmlNode channel in channels.SelectNodes("kanalliste/deviceTyp/kanal[einheitID]"))
            {
                string unitID = channel.SelectSingleNode("einheitID").InnerText;
                units.getDataUnit(unitID, channel.SelectSingleNode("einheitfaktor").InnerText);
                // the day tables store sum or avg/min/max by this value; anything else is an error
                CollectionAssert.Contains(new[] { "sum", "avg", "detail" }, units.getDataUnit(unitID, "4").DisplayValue);
            }
            Assert.Throws<Exception>(() => units.getDataUnit("1", "X"));
        }

        [Test]
        public void ChannelsAreFoundPerDeviceGroup()
        {
            XML_Kanal_Konfiguration config = XML_Kanal_Konfiguration.Instanz(ResourceXML.GetXML(XmlPrefix + "kanaele.xml"));

            config.XmlDeviceTyp = "Sensorkarte";
            kanal irradiation = config.getKanal(342);
            Assert.AreEqual("Einstrahlung", irradiation.name);
            Assert.AreEqual("4", irradiation.startposition);

            config.XmlDeviceTyp = "Wechselrichter";
            Assert.AreEqual("GFD_ManStandby", config.getKanal(5).manualStandby);
            // a channel the group lacks: the import logs it and skips the channel
            Assert.That(() => config.getKanal(508), Throws.Exception);
        }

        [Test]
        public void ResourceLookupsReportWhatIsMissing()
        {
            Assert.Throws<FileNotFoundException>(() => ResourceXML.GetXML(XmlPrefix + "Missing.xml"));

            ResourceText.InitializeResources();
            Assert.IsNull(ResourceText.GetStringOrNull("NoSuchKey", CultureInfo.GetCultureInfo("de-DE")));
            Assert.AreEqual("NoSuchKey", ResourceText.GetString("NoSuchKey"));
        }

        [Test]
        public void HexConversions()
        {
            Assert.AreEqual(26, GeneralMethod.BaseToDecimal("1A"));
            Assert.AreEqual("1A", GeneralMethod.DecimalToBase(26));
            // unit ids are compared as unpadded text, e.g. with "1"
            Assert.AreEqual("1", GeneralMethod.DecimalToBase(1));
            Assert.Throws<FormatException>(() => GeneralMethod.BaseToDecimal("G1"));
        }

        [Test]
        public void InputRules()
        {
            Assert.IsTrue(GeneralMethod.IsNumeric('7'));
            Assert.IsTrue(GeneralMethod.IsNumeric(8), "backspace must pass the key filters");
            Assert.IsFalse(GeneralMethod.IsNumeric('a'));

            Assert.IsTrue(GeneralMethod.IsStringNumeric("25"));
            Assert.IsFalse(GeneralMethod.IsStringNumeric(""));
            Assert.IsFalse(GeneralMethod.IsStringNumeric("2.5"));
            Assert.IsTrue(GeneralMethod.IsEveryCharInStringNumeric("004312345678901234567890"));
            Assert.IsFalse(GeneralMethod.IsEveryCharInStringNumeric("0043;1234"));

            NumberFormatInfo german = CultureInfo.GetCultureInfo("de-DE").NumberFormat;
            Assert.IsTrue(GeneralMethod.IsStringDecimal("2,5", german));
            Assert.IsFalse(GeneralMethod.IsStringDecimal("2,5x", german));
        }

        [Test]
        public void GroupByGivesOneRowPerChannelWithItsDateRange()
        {
            DataTable values = new DataTable("DetailValues");
            values.Columns.Add("DeviceID", typeof(int));
            values.Columns.Add("ChannelID", typeof(int));
            values.Columns.Add("Date", typeof(DateTime));
            values.Columns.Add("Value", typeof(double));
            values.Rows.Add(1, 5, new DateTime(2008, 5, 3, 14, 0, 0), 10.0);
            values.Rows.Add(2, 5, new DateTime(2008, 5, 1), 1.0);
            values.Rows.Add(1, 5, new DateTime(2008, 5, 2), 20.5);
            values.Rows.Add(1, 0, new DateTime(2008, 5, 4), 3.0);

            DataTable grouped = new DataSetHelper().SelectGroupByInto("Channels", values,
                "DeviceID, ChannelID,min(Date) MinDate, max(Date) MaxDate, sum(Value) Total", "DeviceID = 1", "DeviceID, ChannelID");

            Assert.AreEqual(2, grouped.Rows.Count);
            DataRow channel5 = grouped.Rows[1];
            Assert.AreEqual(5, channel5["ChannelID"]);
            Assert.AreEqual(new DateTime(2008, 5, 2), (DateTime)channel5["MinDate"]);
            Assert.AreEqual(new DateTime(2008, 5, 3, 14, 0, 0), (DateTime)channel5["MaxDate"]);
            Assert.AreEqual(30.5, (double)channel5["Total"]);
        }
    }
}
