/*
 * Holds one property of a generated class as a name and a Type, both checked in the constructor
 * and then exposed only through read-only getters, so they never change.
 */
using System;

namespace System.Linq.Dynamic
{
    /// <summary>
    /// One property of a generated class: its name and type.
    /// </summary>
    public class DynamicProperty
    {
        string name;
        Type type;

        public DynamicProperty(string name, Type type)
        {
            // A null argument throws before either field is set, so no instance ever has a null
            // name or type.
            if (name == null) throw new ArgumentNullException("name");
            if (type == null) throw new ArgumentNullException("type");
            this.name = name;
            this.type = type;
        }

        public string Name
        {
            get { return name; }
        }

        public Type Type
        {
            get { return type; }
        }
    }
}
