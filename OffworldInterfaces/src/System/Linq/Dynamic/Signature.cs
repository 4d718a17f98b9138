/*
 * Acts as a value key for an ordered list of dynamic properties: two signatures are equal when
 * their names and types match position by position, and the hash combines every name and type.
 */
using System;
using System.Linq;
using System.Reflection.Emit;
using System.Collections.Generic;
using System.Linq.Expressions;

#pragma warning disable 1591
namespace System.Linq.Dynamic
{
    internal class Signature : IEquatable<Signature>
    {
        public DynamicProperty[] properties;
        public int hashCode;

        public Signature(IEnumerable<DynamicProperty> properties)
        {
            this.properties = properties.ToArray();
            hashCode = 0;
            foreach (DynamicProperty p in properties)
            {
                // XOR ignores order, so reordered properties share a hash but still compare
                // unequal in Equals.
                hashCode ^= p.Name.GetHashCode() ^ p.Type.GetHashCode();
            }
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            return obj is Signature ? Equals((Signature)obj) : false;
        }

        public bool Equals(Signature other)
        {
            // Checking the length first keeps the index loop inside the other array.
            if (properties.Length != other.properties.Length) return false;
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i].Name != other.properties[i].Name ||
                    properties[i].Type != other.properties[i].Type) return false;
            }
            return true;
        }
    }
}
#pragma warning restore 1591
