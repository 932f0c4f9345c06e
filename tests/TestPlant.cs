using System;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;

namespace Tests
{
    /// <summary>
    /// Builds the plants the tests write through 007's DAOs into the MariaDB database of
    /// `./solaraccess setup` (in country 162 with currency 1 and time zone 16 of its tables),
    /// writes in a transaction of its own and deletes a plant again through ClearDatabase. What
    /// differs per test (further plant and device values, extra rows) the tests set themselves.
    /// </summary>
    public static class TestPlant
    {
        private static readonly IDaoFactory factory = new NHibernateDaoFactory();

        /// <summary>
        /// A new plant, not yet saved.
        /// </summary>
        public static DBPVSystem Create(string dataloggerID, string name)
        {
            DBPVSystem plant = new DBPVSystem();
            plant.DataloggerID = dataloggerID;
            plant.Name = name;
            plant.Country = factory.GetCountryDao().GetById(162, false);
            plant.Currency = factory.GetCurrencyDao().GetById(1, false);
            plant.TimeZone = factory.GetSWTimeZoneDao().GetById(16, false);
            return plant;
        }

        public static DBDevice AddInverter(DBPVSystem plant, string nodeType, string deviceType, int nameIndex, double kwPeak)
        {
            DBDevice inverter = new DBDevice();
            inverter.PVSystem = plant;
            inverter.NodeType = nodeType;
            inverter.DeviceType = deviceType;
            inverter.DeviceGroup = "Wechselrichter";
            inverter.NameIndex = nameIndex;
            inverter.KWPeak = kwPeak;
            plant.Devices.Add(inverter);
            return inverter;
        }

        /// <summary>
        /// An energy channel of the device.
        /// </summary>
        public static DBChannelDescription AddChannel(DBDevice device, int channelID, string level, string unitID)
        {
            DBChannelDescription channel = new DBChannelDescription();
            channel.Device = device;
            channel.ChannelID = channelID;
            channel.ChannelLevel = level;
            channel.Name = "Energy";
            channel.UnitID = unitID;
            device.ChannelDescriptions.Add(channel);
            return channel;
        }

        public static DBConnection AddConnection(DBPVSystem plant, string connectionType, string connectionObject)
        {
            DBConnection connection = new DBConnection();
            connection.PVSystem = plant;
            connection.ConnectionType = connectionType;
            connection.ConnectionObject = connectionObject;
            plant.ConnectionStrings.Add(connection);
            return connection;
        }

        /// <summary>
        /// Saves the plant with its devices, channels and connections.
        /// </summary>
        public static void Save(DBPVSystem plant)
        {
            InTransaction(() => factory.GetPVSystemDao().Save(plant));
        }

        /// <summary>
        /// Writes in a session and transaction of their own, as the program does, and starts a new
        /// session so that what the test reads next comes from the database.
        /// </summary>
        public static void InTransaction(Action write)
        {
            NHibernateSessionManager.Instance.CloseSession();
            NHibernateSessionManager.Instance.BeginTransaction();
            write();
            NHibernateSessionManager.Instance.CommitTransaction();
            NHibernateSessionManager.Instance.CloseSession();
        }

        public static void Delete(DBPVSystem plant)
        {
            NHibernateSessionManager.Instance.CloseSession();
            new ClearDatabase().ClearPVSystem(plant);
        }
    }
}
