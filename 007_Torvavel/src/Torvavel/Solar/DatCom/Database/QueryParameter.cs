/*
 * Wraps one NHibernate criterion built from a property name, a value and a comparison type.
 * Callers such as GetByConstraint can then pass filters without building criteria themselves.
 */
using NHibernate.Criterion;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Parameters for query definitions.
	/// </summary>
	public class QueryParameter
	{
		private ICriterion m_Criterion;

		public ICriterion Criterion
		{
			get { return m_Criterion; }
		}

		public QueryParameter(string property, object value, QueryParameterType queryParameterType)
		{
				// A type not matched by any of the four cases leaves Criterion null.
				switch (queryParameterType)
				{
					case QueryParameterType.Equal:
						m_Criterion = Expression.Eq(property, value);
						break;

					case QueryParameterType.Greater:
						m_Criterion = Expression.Gt(property, value);
						break;

					case QueryParameterType.Lower:
						m_Criterion = Expression.Lt(property, value);
						break;

					case QueryParameterType.Like:
						m_Criterion = Expression.Like(property, value);
						break;
				}		
		}
	}
}
