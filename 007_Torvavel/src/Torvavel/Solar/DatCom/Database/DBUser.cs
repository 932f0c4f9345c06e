using System;
using System.Collections;
using System.Collections.Generic;

using System.Security.Principal;
using Torvavel.Solar.DatCom.Resource;
namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// The DBUser class represents the user account.
    /// </summary>
    [Serializable]
    public class DBUser : DomainObject<int>, IIdentity, ICloneable
    {
        #region members

        private bool m_AGBRead;

        private DBRole m_SiteRole;

        private String m_City;

        private String m_CompanyName;

        private DBCountry m_Country;
        
        private DBStates m_State;

        /// <summary>
        /// A new user gets the current local time as creation and update time until the values are
        /// loaded or set.
        /// </summary>
        private DateTime m_CreateDate = DateTime.Now;

        private String m_EMail;

        private String m_Firstname;

        private DBLanguage m_Language;

        private String m_Login;

        private String m_Password;

        private String m_TelephoneNumber;

        private String m_TelephoneCountryCode;

        private String m_TelephoneAreaCode;

        private String m_Sex;

        private int m_Status;

        private String m_Street;

        private String m_Lastname;

        private String m_Zip;

        private DateTime m_UpdateTime = DateTime.Now;

        private int m_UpdateUser;
        
        private DBUser m_Creator;
        
        private bool m_IsDeleted;
        
        /// <summary>
        /// CustomType.DBNULL marks a user that was never deleted or never logged in.
        /// </summary>
        private DateTime m_DeleteDate = CustomType.DBNULL;
        
        private DateTime m_LastLogin = CustomType.DBNULL;
        
        /// <summary>
        /// Starts as an empty list so that the loops below work on a new user. The property setter
        /// can replace it, and a null list would make those loops throw.
        /// </summary>
        private IList m_SystemRole = new List<UserRoleNode>();

        private String m_LoginSID;

        private String m_UpdateSID;

        /// <summary>
        /// Not initialised, so it stays null until it is set.
        /// </summary>
        private IList m_ChildUsers;

        /// <summary>
        /// This attribute is used to indicate if a user is authenticated or not.
        /// For details on IsAuthenticated refer to the implemntation of <see cref="System.Security.Principal.IIdentity">IIdentity</see>.
        /// </summary>
        private bool m_IsAuthenticated;
        #endregion
        public DBUser()
        {
            WireUpEntities();
        }

        private void WireUpEntities()
        {
        }

        #region properties

        public bool AGBRead
        {
            get { return m_AGBRead; }
            set { m_AGBRead = value; }
        }

        public DBRole SiteRole
        {
            get { return m_SiteRole; }
            set { m_SiteRole = value; }
        }

        /// <summary>
        /// Gets or sets the System role.
        /// </summary>
        /// <value>The System role.</value>
        public IList SystemRole
        {
            get { return m_SystemRole; }
            set { m_SystemRole = value; }
        }

        /// <summary>
        /// Gets or sets the login SID.
        /// </summary>
        /// <value>The login SID.</value>
        public string LoginSID
        {
            get { return m_LoginSID; }
            set { m_LoginSID = value; }
        }

        /// <summary>
        /// Gets or sets the update SID.
        /// </summary>
        /// <value>The update SID.</value>
        public string UpdateSID
        {
            get { return m_UpdateSID; }
            set { m_UpdateSID = value; }
        }
        /// <summary>
        /// Gets the filtered system role. Filtered means that all roles that are linkd to deleted pv 
        /// systems are filtered out.
        /// </summary>
        /// <value>The filtered system role.</value>
        public List<UserRoleNode> FilteredSystemRole
        {
            // A new sorted list is built on every read. Changes to it do not reach m_SystemRole.
            get
            {
                List<UserRoleNode> lst = new List<UserRoleNode>();
                foreach (UserRoleNode node in m_SystemRole)
                {
                    // Every node must have a PVSystem. A null PVSystem throws here.
                    if (!node.PVSystem.IsDeleted)
                    {
                        lst.Add(node);
                    }
                }
                // Sorted by PV system name with UserRoleComparer. A null name throws.
                lst.Sort(new UserRoleComparer());
                return lst;
            }
        }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public String City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        public String CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
        }

        public DBCountry Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        public DBStates State
        {
            get {return m_State;}
            set {m_State = value;}
        }

        public DateTime CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }
        
        public String EMail
        {
            get { return m_EMail; }
            set { m_EMail = value; }
        }

        public String Firstname
        {
            get { return m_Firstname; }
            set { m_Firstname = value; }
        }

        public DBLanguage Language
        {
            get { return m_Language; }
            set { m_Language = value; }
        }

        public String Login
        {
            get { return m_Login; }
            set { m_Login = value; }
        }

        public String Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public String TelephoneNumber
        {
            get { return m_TelephoneNumber; }
            set { m_TelephoneNumber = value; }
        }

        public String TelephoneCountryCode
        {
            get { return m_TelephoneCountryCode; }
            set { m_TelephoneCountryCode = value; }

        }

        public String TelephoneAreaCode
        {
            get { return m_TelephoneAreaCode; }
            set { m_TelephoneAreaCode = value; }

        }
        public String FullTelephoneNumber
        {
            // Null parts become empty text. For example, "49", null and "1234" give "49  1234"
            // with two spaces.
            get { return String.Format("{0} {1} {2}", TelephoneCountryCode, TelephoneAreaCode, TelephoneNumber); }

        }

        public String Sex
        {
            get { return m_Sex; }
            set { m_Sex = value; }
        }

        public int Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public String Street
        {
            get { return m_Street; }
            set { m_Street = value; }
        }

        public String Zip
        {
            get { return m_Zip; }
            set { m_Zip = value; }
        }

        public String Lastname
        {
            get { return m_Lastname; }
            set { m_Lastname = value; }
        }

        public DateTime UpdateTime
        {
            get { return m_UpdateTime; }
            set { m_UpdateTime = value; }
        }
        
        public int UpdateUser
        {
            get { return m_UpdateUser; }
            set { m_UpdateUser = value; }
        }
      
        /// <summary>
        /// Gets or sets the creator.
        /// </summary>
        /// <value>The creator.</value>
        public DBUser Creator
        {
            get { return m_Creator; }
            set { m_Creator = value; }
        }
        /// <summary>
        /// Gets or sets all user that are owned by the user
        /// </summary>
        /// <value></value>
        public IList ChildUsers
        {
            get { return m_ChildUsers; }
            set { m_ChildUsers = value; }
        }

        /// <summary>
        /// Gets the granted systems.
        /// </summary>
        /// <value>The granted systems.</value>
        public IList GrantedSystems
        {
            // Lists the PV systems of all role nodes whose system is not deleted, in list order
            // and unsorted.
            get 
            {
                List<DBPVSystem> list = new List<DBPVSystem>();
                foreach (UserRoleNode node in m_SystemRole)
                {
                    if (!node.PVSystem.IsDeleted)
                    {
                        list.Add(node.PVSystem);
                    }
                }
                return list;
            }
        }

        public bool IsDeleted
        {
            get { return m_IsDeleted; }
            set { m_IsDeleted = value; }
        }

        public DateTime DeleteDate
        {
            get { return m_DeleteDate; }
            set { m_DeleteDate = value; }
        }

        public DateTime LastLogin
        {
            get { return m_LastLogin; }
            set { m_LastLogin = value; }
        }
        #endregion
        #region IIdentity Implementation
        /// <summary>
        /// Returns the name of the user. If the <see cref="IsAuthenticated"/> returns
        /// false an empty string is returned.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                // An unauthenticated user has an empty Name. An authenticated one has the numeric
                // ID as text, not the login.
                if (m_IsAuthenticated)
                {
                    return ID.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Gets the type of the authentication. Only Forms authentication is supported.
        /// </summary>
        /// <value>The type of the authentication.</value>
        public string AuthenticationType
        {
            get { return "Forms"; }
        }

        /// <summary>
        /// Gets or sets the authenticated attribute of the IIdentity interface.
        /// This attribute is used to indicate if a user is authenticated or not.
        /// </summary>
        /// <value>The is authenticated.</value>
        /// <see cref="IIdentity" />
        public bool IsAuthenticated
        {
            get { return m_IsAuthenticated; }
            set { m_IsAuthenticated = value; }
        }
        #endregion

        /// <summary>
        /// Gets the role by PV system.
        /// </summary>
        /// <param name="PVSystemID">The PV system ID.</param>
        /// <returns></returns>
        public UserRoleNode GetRoleByPVSystem(int PVSystemID)
        {
            // Returns the first node for the PV system whether or not that system is deleted, or
            // null when there is none.
            foreach (UserRoleNode node in m_SystemRole)
            {
                if (node.PVSystem.ID == PVSystemID)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a list of all PVSystems the user has the specified role
        /// </summary>
        /// <param name="RoleName">Name of the Role</param>
        /// <returns></returns>
        public IList<DBPVSystem> GetPVSystemByRole(string RoleName)
        {
            List<DBPVSystem> list = new List<DBPVSystem>();
            foreach (UserRoleNode node in m_SystemRole)
            {
                // Compares role names exactly and case sensitively. Systems marked deleted are
                // skipped.
                if (!node.PVSystem.IsDeleted && ((DBRole)node.Role).Name.Equals(RoleName))
                {
                    list.Add(node.PVSystem);
                }
            }
            return list;
        }


        /// <summary>
        /// Keeps at most one node per PV system. If a node exists, only its role is replaced and
        /// the parent stays as it was.
        /// </summary>
        public UserRoleNode AddRoleNode(DBPVSystem pvSystem, DBUser parent, DBRole role)
        {
            foreach (UserRoleNode node in SystemRole)
            {
                if (node.PVSystem.ID == pvSystem.ID)
                {
                    node.Role = role;
                    return node;
                }
            }
            UserRoleNode userRoleNode = new UserRoleNode();
            userRoleNode.ParentUser = parent;
            userRoleNode.PVSystem = pvSystem;
            userRoleNode.Role = role;
            SystemRole.Add(userRoleNode);

            return userRoleNode;
        }

        /// <summary>
        /// Removes only a node that matches both the system ID and the role ID. If nothing matches,
        /// nothing changes.
        /// </summary>
        public void RemoveRoleNode(DBPVSystem pvSystem, DBRole role)
        {
            foreach (UserRoleNode node in SystemRole)
            {
                if (node.PVSystem.ID == pvSystem.ID && ((DBRole)node.Role).ID == role.ID)
                {
                    SystemRole.Remove(node);
                    // Returns right after removing, so the loop does not go on over the changed
                    // list.
                    return;
                }
            }
        }

        #region ICloneable Members
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // A shallow copy. The clone shares SystemRole, ChildUsers and all referenced objects
            // with the original.
            return MemberwiseClone();
        }
        #endregion
    }

    /// <summary>
    /// Comparer for role nodes in order to sort user roles by pv system name
    /// </summary>
    public class UserRoleComparer : IComparer<UserRoleNode>
    {
        /// <summary>
        /// Compares the pv system names
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(UserRoleNode x, UserRoleNode y)
        {
            // An ordinal-independent string compare of the names. It throws if either name is
            // null.
            return x.PVSystem.Name.CompareTo(y.PVSystem.Name);
        }
    }

    /// <summary>
    /// Links one user to one PV system with a role. ParentUser is the user passed to AddRoleNode as
    /// parent.
    /// </summary>
    [Serializable]
    public class UserRoleNode
    {
        private DBUser m_ParentUser;
        private DBRole m_Role;
        private DBPVSystem m_PVSystem;
        /// <summary>
        /// Gets or sets the parent user.
        /// </summary>
        /// <value>The parent user.</value>
        public DBUser ParentUser
        {
            get { return m_ParentUser; }
            set { m_ParentUser = value; }
        }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        /// <value>The role.</value>
        public DBRole Role
        {
            get { return m_Role; }
            set { m_Role = value; }
        }

        /// <summary>
        /// Gets or sets the PV system.
        /// </summary>
        /// <value>The PV system.</value>
        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }
    }
}
