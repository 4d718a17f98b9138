/*
 * Runtime checks that report failures rather than throwing: each public check returns at once when
 * its condition holds, otherwise builds a message and passes it to ProcessAssert. The ordering
 * checks compare through CompareSafe and append both operands, with nulls printed as "<null>".
 * ProcessAssert walks the stack to the code that called MAssert and logs one formatted error to
 * Unity's console and then to MLog along with the full stack trace.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

namespace OffworldInterfaces
{
    // because System.Diagnostics (or more precisely Mono) is shit, all asserts are always active
    // https://stackoverflow.com/questions/4828414/assert-unreachable-in-net

    public static class MAssert
    {
        public static void IsTrue(bool value, string message = "")
        {
            if (value)
                return;

            ProcessAssert(message);
        }

        public static void IsFalse(bool value, string message = "")
        {
            if (!value)
                return;

            ProcessAssert(message);
        }

        public static void Fail(string message)
        {
            ProcessAssert(message);
        }

        public static void Unimplemented()
        {
            ProcessAssert("Codepath Unimplemented!");
        }

        public static void Equal<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) == 0)
                return;

            // For example, Equal(3, 5, "count") produces the message "count (3 != 5)".
            message += String.Format(" ({0} != {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void NotEqual<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) != 0)
                return;

            message += String.Format(" ({0} == {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void Greater<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) > 0)
                return;

            message += String.Format(" ({0} <= {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void GreaterEqual<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) >= 0)
                return;

            message += String.Format(" ({0} < {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void Less<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) < 0)
                return;

            message += String.Format(" ({0} >= {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void LessEqual<T>(T a, T b, string message = "") where T : IComparable<T>
        {
            if (CompareSafe(a, b) <= 0)
                return;

            message += String.Format(" ({0} > {1})", ToStringOrNull(a), ToStringOrNull(b));
            ProcessAssert(message);
        }

        public static void IsNull(object a, string message = "")
        {
            if (a == null)
                return;

            message += " (object != null)";
            ProcessAssert(message);
        }

        public static void NotNull(object a, string message = "")
        {
            if (a != null)
                return;

            message += " (object == null)";
            ProcessAssert(message);
        }

        /// <summary>
        /// ReferenceEquals on an unconstrained T boxes value types, so for them it is always false
        /// and ToString runs; only null references print "&lt;null&gt;".
        /// </summary>
        private static string ToStringOrNull<T>(T a)
        {
            if (ReferenceEquals(a, null))
                return "<null>";
            return a.ToString();
        }

        /// <summary>
        /// A null a ranks above any non-null b, and two nulls are equal, so Greater(null, 4) passes
        /// while Less(null, 4) fails. A non-null a goes straight to CompareTo, which then receives
        /// b even when b is null.
        /// </summary>
        private static int CompareSafe<T>(T a, T b) where T : IComparable<T>
        {
            if (ReferenceEquals(a, null))
            {
                if (ReferenceEquals(b, null))
                    return 0;
                return 1;
            }
            return a.CompareTo(b);
        }

        private static void ProcessAssert(string message, int additionalSkip = 1)
        {
            // Skipping 1 drops ProcessAssert's own frame and additionalSkip drops the public
            // MAssert method, so frame 0 is the caller of MAssert. Passing true requests file and
            // line data, which appear only when debug symbols are present.
            var trace = new StackTrace(1 + additionalSkip, true);
            var frame = trace.GetFrame(0);

            var male = string.Format("Assertion failed: {0} -- {1}({2}) -- {3}.{4}",
                message,
                frame.GetFileName(),
                frame.GetFileLineNumber(),
                frame.GetMethod().ReflectedType.Name,
                frame.GetMethod().Name);

            // IgnoreUnityOutput is true only while Unity's LogError runs and is reset before the
            // direct MLog.LogError call.
            MLog.IgnoreUnityOutput = true;
            UnityEngine.Debug.LogError(male);
            MLog.IgnoreUnityOutput = false;
            MLog.LogError(male, trace.ToString());
        }
    }
}
