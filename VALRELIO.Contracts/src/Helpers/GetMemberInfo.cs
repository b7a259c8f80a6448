/*
 * Returns the member name from a lambda such as () => Foo; any other body throws
 * InvalidCastException.
 */
using System;
using System.Linq.Expressions;

namespace VALRELIO.Contracts.Helpers
{
    public static class GetMemberInfo
    {
        public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
        {
            return ((MemberExpression)memberExpression.Body).Member.Name;
        }
    }
}
