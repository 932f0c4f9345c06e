using System;
using System.Reflection;
using System.Threading;
using NHibernate;
using NHibernate.Cfg;
using log4net;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Handles creation and management of sessions and transactions. It is a singleton because
    /// building the session factory is expensive. Each thread has its own session and transaction;
    /// the import threads take their own with GetNewSession. A thread's session is renewed when
    /// another thread has committed since it opened, so that what it reads after an import comes
    /// from the database.
    /// </summary>
    public sealed class NHibernateSessionManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ISessionFactory sessionFactory;

        [ThreadStatic]
        private static ISession threadSession;

        [ThreadStatic]
        private static ITransaction threadTransaction;

        /// <summary>
        /// The transactions committed here, of all threads, and those of them that the thread's
        /// session has seen (committed before it opened, or its own).
        /// </summary>
        private static int commits;

        [ThreadStatic]
        private static int threadCommits;

        #region Thread-safe, lazy Singleton

        /// <summary>
        /// This is a thread-safe, lazy singleton.
        /// </summary>
        public static NHibernateSessionManager Instance
        {
            get { return Nested.NHibernateSessionManager; }
        }

        /// <summary>
        /// The session factory is built from the hibernate-configuration section of the running
        /// program's config file (or hibernate.cfg.xml beside it) and the mappings embedded in
        /// this assembly.
        /// </summary>
        private NHibernateSessionManager()
        {
            Configuration cfg = new Configuration();
            cfg.Configure();
            cfg.AddAssembly(typeof(NHibernateSessionManager).Assembly);
            sessionFactory = cfg.BuildSessionFactory();
        }

        /// <summary>
        /// Assists with ensuring thread-safe, lazy singleton
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly NHibernateSessionManager NHibernateSessionManager = new NHibernateSessionManager();
        }

        #endregion

        /// <summary>
        /// Returns the session of the current thread, opening one if there is none. Outside a
        /// transaction, a session that has not seen another thread's commit is closed first: it
        /// may hold objects as they were before (a plant without the devices and channels an
        /// import created).
        /// </summary>
        public ISession GetSession()
        {
            if (threadTransaction == null && threadCommits != commits)
            {
                CloseSession();
            }
            if (threadSession == null || !threadSession.IsOpen)
            {
                threadSession = sessionFactory.OpenSession();
                threadCommits = commits;
            }
            return threadSession;
        }

        /// <summary>
        /// Opens a session of its own, not bound to the thread; the caller closes it.
        /// </summary>
        public ISession GetNewSession()
        {
            return sessionFactory.OpenSession();
        }

        public void BeginTransaction()
        {
            if (threadTransaction == null || !threadTransaction.IsActive)
            {
                threadTransaction = GetSession().BeginTransaction();
            }
        }

        public void CommitTransaction()
        {
            try
            {
                if (threadTransaction != null && threadTransaction.IsActive)
                {
                    threadTransaction.Commit();
                    threadCommits++;
                    Interlocked.Increment(ref commits);
                }
                threadTransaction = null;
            }
            catch (HibernateException ex)
            {
                log.Error("Commit failed", ex);
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Rolls back the thread's transaction and closes its session, whose objects may no longer
        /// match the database.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                if (threadTransaction != null && threadTransaction.IsActive)
                {
                    threadTransaction.Rollback();
                }
                threadTransaction = null;
            }
            finally
            {
                CloseSession();
            }
        }

        public void CloseSession()
        {
            ISession session = threadSession;
            threadSession = null;
            threadTransaction = null;
            if (session != null && session.IsOpen)
            {
                session.Close();
            }
        }

        /// <summary>
        /// Removes all objects from the thread's session.
        /// </summary>
        public void Clear()
        {
            GetSession().Clear();
        }

        /// <summary>
        /// Reassociates an object loaded by an earlier session with the thread's session.
        /// </summary>
        public void Lock(object entity)
        {
            GetSession().Lock(entity, LockMode.None);
        }

        /// <summary>
        /// Rereads the state of an object from the database.
        /// </summary>
        public void Refresh(object entity)
        {
            GetSession().Refresh(entity);
        }
    }
}
