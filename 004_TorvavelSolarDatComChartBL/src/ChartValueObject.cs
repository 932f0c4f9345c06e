/*
 * Carries chart data for one data unit and channel: a list of values in ValList and a list of IDs
 * in LogDayValsID, both untyped ArrayLists whose element types the code does not fix. The
 * Serializable attribute lets runtime serializers write the whole object, including both lists.
 */
using System;
using System.Collections;

namespace Torvavel.Solar.DatCom.ChartBL
{
    [Serializable()]
    public class ChartValueObject
    {
               private ArrayList valList;

               private ArrayList logDayValsID;

               private Utils.DataUnit unit;

               private Utils.kanal channel;

               /// <summary>
               /// Creates both lists empty, so readers get an empty list rather than null until a
               /// setter replaces it; unit and channel keep their default values.
               /// </summary>
               public ChartValueObject()
               {
                   valList = new ArrayList();

                   logDayValsID = new ArrayList();
               }

               public ArrayList LogDayValsID
               {
                   get
                   {
                       return logDayValsID;
                   }
                   set
                   {
                       logDayValsID = value;
                   }
               }

               public ArrayList ValList
               {
                   get
                   {
                       return valList;
                   }
                   set
                   {
                       valList = value;
                   }
               }
              
               /// <summary>
               /// Chains to the parameterless constructor first so the two lists exist before unit
               /// and channel are set.
               /// </summary>
               public ChartValueObject(Utils.DataUnit unit, Utils.kanal channel) : this()
               {
                    this.unit = unit;
                    this.channel = channel;
               }

               public Utils.DataUnit Unit
               {
                   get
                   {
                       return unit;
                   }
                   set
                   {
                       unit = value;
                   }
               }

               public Utils.kanal Channel
               { 
                   get
                   {
                       return channel;
                   }
                   set
                   {
                       channel = value;
                   }
               }
    }
}
