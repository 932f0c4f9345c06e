/*
 * Reads a receiver's error counters from a plugin node into a flat integer list, then turns the
 * first six of them into labelled entries built from resource strings. The first constructor fills
 * the raw list and stores the device type. The second constructor builds one labelled entry
 * holding a description, an error code and a count as text. ErrorCollection creates those entries
 * from the raw list, so it gives entries only on an instance made by the first constructor. On an
 * instance from the second constructor the list is null, and the getter logs the exception and
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using System.Reflection;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// Used in two roles: as the reader of the raw counters, and as the type of each labelled entry
    /// it produces.
    /// </summary>
    public class IgErrorCounter
    {
        private static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Raw counters in the order they were read, first block then second. A value's position
        /// alone decides which error label it gets.
        /// </summary>
        private readonly List<Int32> ErrorList;
        private String description;
        private String errCode;
        private String errNumbers;
        /// <summary>
        /// Device type byte passed in by the caller. It decides only which label the fourth counter
        /// gets.
        /// </summary>
        private readonly byte dType;

        /// <summary>
        /// überlädt Konstruktor 
        /// </summary>
        /// <param name="myNode">Liste mit den Methoden bzw. Werten der Datenbaustein Node</param>
        public IgErrorCounter(ISolarAccessPlugin myNode, byte receiver, byte deviceType)
        {
            this.dType = deviceType;
            this.ErrorList = new List<Int32>();
            try
            {
                // A failed read is logged and skipped; if the first block fails the second is not
                // read, so the list holds the first block, both or none.
                this.ErrorList.AddRange(myNode.GetIgErrorconters1(receiver));
            }
            catch (Exception)
            {
                log.Error("method myNode.GetIgErrorconters1(receiver) brings error");
                // Returning here means the second block is never requested once the first one
                // fails.
                return;
            }
            try
            {
                this.ErrorList.AddRange(myNode.GetIgErrorconters2(receiver));
            }
            catch (Exception)
            {
                log.Error("method myNode.GetIgErrorconters1(receiver) brings error");
            }
        }

        /// <summary>
        /// Entry constructor. ErrorList stays null and dType stays 0, so these objects carry only
        /// the three strings.
        /// </summary>
        public IgErrorCounter(String desc, String errCode, String num)
        {
            this.description = desc;
            this.errCode = errCode;
            this.errNumbers = num;
        }

        /// <summary>
        /// Liefert eine Sammlung für die Fehlercodes entsprechend den Fehlerbausteinen.
        /// </summary>
        public List<IgErrorCounter> ErrorCollection
        {
            get
            {
                try
                {
                    // Resources are initialized before any GetString lookup in the loop below.
                    Torvavel.Solar.DatCom.Resource.ResourceText.InitializeResources();
                    List<IgErrorCounter> errors = new List<IgErrorCounter>();
                    // Only positions 0 to 5 produce an entry, and any further counters are
                    // ignored. For example, eight counters give six entries, two counters give
                    // entries 101 and 104 only, and an empty list gives an empty collection.
                    for (Int32 i = 0; i < ErrorList.Count; i++)
                    {
                        if (i == 0)
                        {
                            errors.Add(new IgErrorCounter(ResourceText.GetString("Error101"), ResourceText.GetString("ErrNumber101"), ErrorList[i].ToString()));
                        }
                        else if (i == 1)
                        {
                            errors.Add(new IgErrorCounter(ResourceText.GetString("Error104"), ResourceText.GetString("ErrNumber104"), ErrorList[i].ToString()));
                        }
                        else if (i == 2)
                        {
                            errors.Add(new IgErrorCounter(ResourceText.GetString("Error107"), ResourceText.GetString("ErrNumber107"), ErrorList[i].ToString()));
                        }
                        else if (i == 3)
                        {
                            // For device types 244, 245 and 246 the fourth counter gets label 210.
                            // Every other type gets label 205.
                            if (dType == 244 || dType == 245 || dType == 246)
                            {
                                errors.Add(new IgErrorCounter(ResourceText.GetString("Error210"), ResourceText.GetString("ErrorNumber210"), ErrorList[i].ToString()));
                            }
                            else
                            {
                                errors.Add(new IgErrorCounter(ResourceText.GetString("Error205"), ResourceText.GetString("ErrNumber205"), ErrorList[i].ToString()));
                            }
                        }
                        else if (i == 4)
                        {
                            errors.Add(new IgErrorCounter(ResourceText.GetString("Error401"), ResourceText.GetString("ErrNumber401"), ErrorList[i].ToString()));
                        }
                        else if (i == 5)
                        {
                            errors.Add(new IgErrorCounter(ResourceText.GetString("Error301"), ResourceText.GetString("ErrNumber301"), ErrorList[i].ToString()));
                        }
                    }
                    return errors;
                }
                catch (Exception pplNotSet)
                {
                    // Any exception in the getter is logged, including a null ErrorList or a
                    // failed resource lookup, and null is returned instead of a partial list, so
                    // callers must check for null.
                    log.Error("ErrorList is null " + pplNotSet.Message, pplNotSet);
                    return null;
                }
            }
        }

        /// <summary>
        /// Filled by the entry constructor. ErrNumbers holds the counter as decimal text, for
        /// example 17 becomes "17".
        /// </summary>
        public String Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public String ErrCode
        {
            get { return this.errCode; }
            set { this.errCode = value; }
        }

        public String ErrNumbers
        {
            get { return this.errNumbers; }
            set { this.errNumbers = value; }
        }
    }
}
