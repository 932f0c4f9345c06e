/*
 * Plain data holders with no logic of their own. One class pairs an id with a year, a subclass
 * adds a month on top of those two values, and a third records a system name, an append flag and a
 * system id. Each constructor stores its arguments unchanged, and every property can still be
 * reassigned afterwards.
 */
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
    namespace Torvavel.Solar.DatCom.ImpIgAccess{
        public class MSAccessYearValue
        {
            private int m_id;
            private int m_year;

            public int Id{
                get{
                    return m_id;
                }
                set{
                    m_id=value;
                }
            }

            public int Year
            {
                get
                {
                    return m_year;
                }
                set
                {
                    m_year = value;
                }
            }

            /// <summary>
            /// The parameters share the field names, so the this. prefix is what makes the
            /// assignment reach the fields instead of the parameters.
            /// </summary>
            public MSAccessYearValue(int m_id,int m_year)
            {
                this.m_id=m_id;
                this.m_year=m_year;
            }
        }//MSAccessYearValue

        public class MSAccessMonthValue:MSAccessYearValue
        {
            /// <summary>
            /// Stored without a range check, so any int, including 0 or negative values, is kept as
            /// given.
            /// </summary>
            private int m_month;

            public int Month
            {
                get
                {
                    return m_month;
                }
                set
                {
                    m_month = value;
                }

            }

            /// <summary>
            /// Id and year go through the base constructor into the base class's private fields, so
            /// this class can reach them only through the Id and Year properties.
            /// </summary>
            public MSAccessMonthValue(int m_id, int m_year, int m_month):base(m_id,m_year)
            {
                this.m_month = m_month;
            }
        }//MSAccessMonthValue

        public class AppendSystem
        {
            private string _SysName;
            private bool _Append;
            private int _SysID;

            public string SysName
            {
                get
                {
                    return _SysName;
                }
                set
                {
                    _SysName = value;
                }
            }

            public bool Append
            {
                get
                {
                    return _Append;
                }
                set
                {
                    _Append = value;
                }
            }

            public int SysID
            {
                get
                {
                    return _SysID;
                }
                set
                {
                    _SysID = value;
                }
            }

            /// <summary>
            /// Nothing is validated here, so a null or empty SysName is stored as is.
            /// </summary>
            public AppendSystem(string _SysName, bool _Append, int _SysID)
            {
                this._SysName = _SysName;
                this._Append = _Append;
                this._SysID = _SysID;
            }
        }
    }
