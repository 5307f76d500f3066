using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dratavo
{
    /// <summary>
    /// Builds expression-based predicates for queries in LINQ2SQL
    /// </summary>
    public static class PredicateBuilder
    {
        
        /// <summary>
        /// Seed for chains of And. Starting from true, the result is just the AND of the added
        /// predicates.
        /// </summary>
        public static Expression<Func<T, Boolean>> True<T>()
        {
            var paramExpr = Expression.Parameter(typeof(T), "f");
            var exprBody = Expression.Constant(true, typeof(Boolean));
            var exprLambda = Expression.Lambda<Func<T, Boolean>>(exprBody, paramExpr);
            return exprLambda;
        }

        /// <summary>
        /// Returns an expression that will evaluate to False
        /// </summary>
        public static Expression<Func<T, Boolean>> False<T>()
        {
            var paramExpr = Expression.Parameter(typeof(T), "f");
            var exprBody = Expression.Constant(false, typeof(Boolean));
            var exprLambda = Expression.Lambda<Func<T, Boolean>>(exprBody, paramExpr);
            return exprLambda;
        }

        /// <summary>
        /// Combines one predicate expression to another using an OrElse condition, evaluates to a predicate
        /// </summary>
        public static Expression<Func<T, Boolean>> Or<T>(this Expression<Func<T, Boolean>> expr1, Expression<Func<T, Boolean>> expr2)
        {   
            // The body of expr2 refers to its own parameter. Invoking it with expr1's parameters
            // lets the combined lambda have a single parameter. expr1 is evaluated first and
            // short-circuits.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, Boolean>>(Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
        }

        /// <summary>
        /// Combines one predicate expression to another using an AndAlso condition, evaluates to a predicate
        /// </summary>
        public static Expression<Func<T, Boolean>> And<T>(this Expression<Func<T, Boolean>> expr1, Expression<Func<T, Boolean>> expr2)
        {
            // Same parameter sharing as Or. expr2 is evaluated only when expr1 is true.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, Boolean>>(Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
        }
        
    }
}
