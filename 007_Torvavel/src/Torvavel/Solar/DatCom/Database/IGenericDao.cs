using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Provides a means for handling instructions (persisting and querying)
    /// for a given object from/to a SQL Server Database
    /// </summary>
    public interface IGenericDao<T, ID> 
    {
        /// <summary>
        /// Queries the entity with its primary key
        /// </summary>
        /// <param name="id">the primary key</param>
        /// <param name="shouldLock">should the entity be locked?</param>
        /// <returns></returns>
        T GetById(ID id, bool shouldLock);

        /// <summary>
        /// Returns all instances of the entity
        /// </summary>
        List<T> GetAll();

        /// <summary>
        /// Returns all instances of the entity ordered by a specified column
        /// </summary>
        /// <param name="column">the columns name</param>
        /// <param name="order">ordering, ascending or descending</param>
        /// <returns></returns>
        List<T> GetOrderedBy(string column, OrderBy order);

        /// <summary>
        /// Returns entities filtered by specified conditions.
        /// </summary>
        /// <param name="QueryParameter">array of the conditions with keys and params</param>
        /// <returns></returns>
        List<T> GetByConstraint(params QueryParameter[] QueryParameter);

        /// <summary>
        /// Returns entities that are similiar to an example instance (of the same Type).
        /// </summary>
        /// <param name="exampleInstance">Instance of the Type that can be used as example for filtering.</param>
        /// <param name="propertiesToExclude">Array of Properties that should not influence filtering..</param>
        /// <returns>List of Items of the same Type.</returns>
        List<T> GetByExample(T exampleInstance, params string[] propertiesToExclude);

        /// <summary>
        /// Returns one entity that is similiar to an example instance (of the same Type).
        /// </summary>
        /// <param name="exampleInstance">Instance of the Type that can be used as example for filtering.</param>
        /// <param name="propertiesToExclude">Array of Properties that should not influence filtering..</param>
        /// <returns></returns>
        T GetUniqueByExample(T exampleInstance, params string[] propertiesToExclude);      

        /// <summary>
        /// Saves the entity to database.
        /// </summary>
        /// <param name="entity">the entity to save</param>
        /// <returns>the saved entity</returns>
        T Save(T entity);

        /// <summary>
        /// Updates the entity in database.
        /// </summary>
        /// <param name="entity">the entity to update</param>
        /// <returns>the updated entity</returns>
        T Update(T entity);
        
        /// <summary>
        /// Saves OR Updates the entity to database.
        /// </summary>
        /// <param name="entity">the entity to save or update</param>
        /// <returns>the saved or updated entity</returns>
        T SaveOrUpdate(T entity);
        
        /// <summary>
        /// Removes the entity from NHibernates cache.
        /// </summary>
        /// <param name="entity">the enity to evict</param>
        void Evict(T entity);

        /// <summary>
        /// Deletes the entity from database.
        /// </summary>
        /// <param name="entity">the entity to delete</param>
        void Delete(T entity);

        /// <summary>
        /// lock the entity for updating
        /// </summary>
        /// <param name="entity">the entity to lock</param>
        void Lock(T entity);        

        /// <summary>
        /// commit the changes to the database
        /// </summary>
        void CommitChanges();
        
        
    }

 

   

   
}
