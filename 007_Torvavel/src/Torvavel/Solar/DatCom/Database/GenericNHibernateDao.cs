using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// NHibernate implementation of <see cref="IGenericDao{T, IdT}"/>, working in the session of
    /// the current thread that <see cref="NHibernateSessionManager"/> holds.
    /// </summary>
    public abstract class GenericNHibernateDao<T, IdT> : IGenericDao<T, IdT>
    {
        private Type persitentType = typeof(T);

        /// <summary>
        /// The session of the current thread
        /// </summary>
        protected ISession session
        {
            get { return NHibernateSessionManager.Instance.GetSession(); }
        }

        /// <summary>
        /// Throws NotFoundException when there is no row with this key.
        /// </summary>
        public T GetById(IdT id, bool shouldLock)
        {
            object entity;
            if (shouldLock)
            {
                entity = session.Get(persitentType, id, LockMode.Upgrade);
            }
            else
            {
                entity = session.Get(persitentType, id);
            }
            if (entity == null)
            {
                throw new NotFoundException(persitentType.Name + " with ID " + id + " not found");
            }
            return (T)entity;
        }

        public List<T> GetAll()
        {
            return ConvertToGenericList(session.CreateCriteria(persitentType).List());
        }

        public List<T> GetOrderedBy(string column, OrderBy order)
        {
            ICriteria criteria = session.CreateCriteria(persitentType);
            criteria.AddOrder(order == OrderBy.DESC ? Order.Desc(column) : Order.Asc(column));
            return ConvertToGenericList(criteria.List());
        }

        public List<T> GetByConstraint(params QueryParameter[] QueryParameter)
        {
            ICriteria criteria = session.CreateCriteria(persitentType);
            foreach (QueryParameter parameter in QueryParameter)
            {
                criteria.Add(parameter.Criterion);
            }
            return ConvertToGenericList(criteria.List());
        }

        public List<T> GetByExample(T exampleInstance, params string[] propertiesToExclude)
        {
            ICriteria criteria = session.CreateCriteria(persitentType);
            Example example = Example.Create(exampleInstance);
            foreach (string propertyToExclude in propertiesToExclude)
            {
                example.ExcludeProperty(propertyToExclude);
            }
            criteria.Add(example);
            return ConvertToGenericList(criteria.List());
        }

        /// <summary>
        /// Throws NonUniqueResultException when more than one object matches; null when none does.
        /// </summary>
        public T GetUniqueByExample(T exampleInstance, params string[] propertiesToExclude)
        {
            List<T> foundList = GetByExample(exampleInstance, propertiesToExclude);
            if (foundList.Count > 1)
            {
                throw new NonUniqueResultException(foundList.Count);
            }
            if (foundList.Count > 0)
            {
                return foundList[0];
            }
            return default(T);
        }

        public T Save(T entity)
        {
            session.Save(entity);
            return entity;
        }

        public T Update(T entity)
        {
            session.Update(entity);
            return entity;
        }

        public T SaveOrUpdate(T entity)
        {
            session.SaveOrUpdate(entity);
            return entity;
        }

        public void Evict(T entity)
        {
            session.Evict(entity);
        }

        public void Delete(T entity)
        {
            session.Delete(entity);
        }

        public void Lock(T entity)
        {
            session.Lock(entity, LockMode.None);
        }

        /// <summary>
        /// Writes the pending changes of the session to the database (within the transaction the
        /// callers open with NHibernateSessionManager.BeginTransaction).
        /// </summary>
        public void CommitChanges()
        {
            session.Flush();
        }

        /// <summary>
        /// Turns the untyped list NHibernate returns into a typed list.
        /// </summary>
        protected List<T> ConvertToGenericList(IList listObjects)
        {
            List<T> convertedList = new List<T>();
            foreach (T listObject in listObjects)
            {
                convertedList.Add(listObject);
            }
            return convertedList;
        }
    }
}
