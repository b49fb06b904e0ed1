using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace Lorrivan.Core
{
    /// <summary>
    /// Extension helpers that reach nested properties by a dotted path such as "Address.City",
    /// resolving each segment on the runtime object or declared type.
    /// </summary>
    public static class Reflection
    {
        #region - Fields -

        /// <summary>
        /// Holds all the recorded properties for a given class type.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, PropertyInfo> allProperties;

        /// <summary>
        /// Holds the last recorded parent name.
        /// </summary>
        [ThreadStatic]
        private static string lastParent;

        /// <summary>
        /// Holds the last recorded declaring type name.
        /// </summary>
        [ThreadStatic]
        private static string lastDeclaringType;

        /// <summary>
        /// Holds the last full name for a given property type.
        /// </summary>
        [ThreadStatic]
        private static string lastFullName;

        /// <summary>
        /// Holds the types being walked, from the outermost down, so a cycle is not walked again.
        /// </summary>
        [ThreadStatic]
        private static List<Type> typesInPath;

        #endregion - Fields -

        #region - Methods -

        /// <summary>
        /// Every segment but the last is read to walk down to the owning object, so a null
        /// intermediate value or an unknown segment name fails before anything is set. The Type
        /// receiver is not used.
        /// </summary>
        public static void SetDeepValue(this Type t, object o, string propertyName, object value)
        {
            string[] fullName = propertyName.Split('.');

            int objCount = fullName.Length - 1;
            for (int i = 0; i < objCount; i++)
            {
                o = TypeDescriptor.GetProperties(o)[fullName[i]].GetValue(o);
            }

            PropertyDescriptor prop = TypeDescriptor.GetProperties(o)[fullName[objCount]];

            Type t2 = prop.PropertyType;

            // Both DateTime and DateTime? targets get the value passed through GetDateTimeValue
            // first; every other type receives the value as given.
            if (t2 == typeof(DateTime) || t2 == typeof(DateTime?))
            {
                TypeDescriptor.GetProperties(o)[fullName[objCount]].SetValue(o, value.GetDateTimeValue());
            }
            else
            {
                TypeDescriptor.GetProperties(o)[fullName[objCount]].SetValue(o, value);
            }
        }

        /// <summary>
        /// Walks the runtime objects the same way as SetDeepValue; a path with no dots reads the
        /// property straight off o.
        /// </summary>
        public static object GetDeepValue(this Type t, object o, string propertyName)
        {
            string[] fullName = propertyName.Split('.');

            int objCount = fullName.Length - 1;
            for (int i = 0; i < objCount; i++)
            {
                o = TypeDescriptor.GetProperties(o)[fullName[i]].GetValue(o);
            }

            object objValue = TypeDescriptor.GetProperties(o)[fullName[objCount]].GetValue(o);

            return objValue;
        }

        /// <summary>
        /// Walks declared property types rather than instances, so it works without a value but
        /// sees only the static type at each step. The object argument is not used.
        /// </summary>
        public static PropertyInfo GetDeepProperty(this Type t, object o, string propertyName)
        {
            string[] fullName = propertyName.Split('.');

            int objCount = fullName.Length - 1;
            for (int i = 0; i < objCount; i++)
            {
                t = t.GetProperty(fullName[i]).PropertyType;
            }

            PropertyInfo objValue = t.GetProperty(fullName[objCount]);

            return objValue;
        }

        /// <summary>
        /// The recursion keeps its results in per-thread static fields, so they are reset after
        /// each call, also when it throws.
        /// </summary>
        public static Dictionary<string, PropertyInfo> GetAllPropertyNames(this Type t)
        {
            Dictionary<string, PropertyInfo> fullNames = new Dictionary<string, PropertyInfo>();
            try
            {
                Dictionary<string, PropertyInfo> names = RecursePropertyNames(t);

                foreach(KeyValuePair<string, PropertyInfo> pair in names)
                {
                    fullNames.Add(pair.Key, pair.Value);
                }
            }
            finally
            {
                // clear the recursions to prevent recursive errors on the next call.
                allProperties = null;
                lastParent = null;
                lastFullName = null;
                typesInPath = null;
            }

            return fullNames;
        }

        /// <summary>
        /// Recursively gets all property values int the current type.
        /// </summary>
        /// <param name="t">The current data set class.</param>
        /// <returns>Returns a Dictionary set including all complex data set objects.</returns>
        private static Dictionary<string, PropertyInfo> RecursePropertyNames(this Type t)
        {
            // The dictionary is created on the first call and shared by every nested call, which
            // all add to the same instance.
            if (allProperties == null)
            {
                allProperties = new Dictionary<string, PropertyInfo>();
                typesInPath = new List<Type>();
            }

            typesInPath.Add(t);

            string fullName = string.Empty;
            
            // only the properties explicitly declared on this type.
            PropertyInfo[] properties = t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo p in properties)
            {
                // Consider a class to be a container of types that we
                // need to recursively iterate, OR a declaring type
                // that is not a primitive type (e.g., string).
                if (p.PropertyType.IsClass ||
                    p.DeclaringType.IsClass && !p.PropertyType.IsPrimitive)
                {
                    // Properties that are neither classes nor DateTime hang off the last recorded
                    // full name instead of the parent chain, or off the type's prefix before one.
                    if (!(p.PropertyType.IsClass || p.PropertyType == typeof(DateTime)))
                    {
                        fullName = (lastFullName ?? p.PropertyType.Namespace + '.' + p.DeclaringType.Name) + '.' + p.Name;
                    }
                    else
                    {
                        // On the first class-typed property the prefix becomes the property type's
                        // namespace plus the declaring type name, e.g. "System.Order" for a string
                        // property declared on Order.
                        if (lastParent == null)
                        {
                            lastDeclaringType = p.DeclaringType.FullName;
                            lastParent = p.PropertyType.Namespace + '.' + p.DeclaringType.Name;
                        }

                        fullName = lastParent + '.' + p.Name;

                        lastFullName = fullName;

                        // The parent chain only grows deeper while properties come from the same
                        // declaring type as the one recorded.
                        if (lastDeclaringType == p.DeclaringType.FullName)
                        {
                            lastParent = fullName;
                            lastDeclaringType = p.DeclaringType.FullName;
                        }
                    }

                    // Add throws if the same full name is produced twice.
                    allProperties.Add(fullName, p);

                    // Recurse, unless the type is already being walked (a type that refers back
                    // to itself or to a type above it).
                    if (!typesInPath.Contains(p.PropertyType))
                    {
                        RecursePropertyNames(p.PropertyType);
                    }
                }
            }

            typesInPath.Remove(t);
            return allProperties;
        }

        /// <summary>
        /// Gets the base type of nullable fields.
        /// </summary>
        /// <param name="p">The reflection data to interpret.</param>
        /// <returns>Returns the type of a nullable type if detected.</returns>
        public static Type GetBaseType(this PropertyInfo p)
        {
            Type propertyType = p.PropertyType;

            // Unwraps Nullable<T> to T, e.g. int? gives int; any other type is returned unchanged.
            if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                propertyType = p.PropertyType.GetGenericArguments()[0];
            }

            return propertyType;
        }
        #endregion - Methods -
    }
}
