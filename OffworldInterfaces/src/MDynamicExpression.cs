using System;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.Exceptions;
using System.Linq.Expressions;

/// <summary>
/// Turns a boolean expression written as text (e.g. "(x%10 >= 2) AND (x != 12)") into a predicate.
/// </summary>
public static class MDynamicExpression
{
    // On a parse error the result is null and message holds the parser's text.
    public static Predicate<T> ParsePredicate<T>(string expression, string parameterName, out string message)
    {
        try
        {
            ParameterExpression parameter = Expression.Parameter(typeof(T), parameterName);
            LambdaExpression lambda = DynamicExpressionParser.ParseLambda(new[] { parameter }, typeof(bool), expression);
            Func<T, bool> func = (Func<T, bool>)lambda.Compile();
            message = string.Empty;
            return new Predicate<T>(func);
        }
        catch (ParseException e)
        {
            message = e.Message;
            return null;
        }
    }
}
