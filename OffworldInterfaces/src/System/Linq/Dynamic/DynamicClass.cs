/*
 * Gives subclasses a readable ToString that lists each public instance property as Name=value
 * inside braces, separated by commas.
 */
using System.Linq;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq.Expressions;

#pragma warning disable 1591
namespace System.Linq.Dynamic
{
    public abstract class DynamicClass
    {
        protected DynamicClass()
        {
        }

        public override string ToString()
        {
            PropertyInfo[] props = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < props.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                sb.Append(props[i].Name);
                sb.Append("=");
                // A null value appends nothing, so a result can look like {Name=, Age=3}.
                sb.Append(props[i].GetValue(this, null));
            }
            sb.Append("}");
            return sb.ToString();
        }
    }
}
#pragma warning restore 1591
