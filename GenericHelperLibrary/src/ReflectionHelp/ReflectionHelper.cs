/*
 * Extension methods that read and write object properties by name through reflection, following
 * dot-separated paths such as Address.Street one property at a time, and that collect the values
 * of properties whose declared type is in a given list into a dictionary keyed by name. Only
 * public properties are found, because GetProperty and GetProperties are called without binding
 * flags.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System;

namespace GenericHelperLibrary.ReflectionHelp
{
    public static class ReflectionHelper
    {
        // This allows you to get property values based on dot chained property path like Address.Street.Number 
        #region GetPropValue
        public static object GetPropValue(this object obj, String propName)
        {
            String[] propNames = propName.Split('.');
            // A single name skips the null checks below, so an unknown property or a null obj
            // throws instead of returning null.
            if (propNames.Length == 1)
            {
                return obj.GetType().GetProperty(propName).GetValue(obj, null);
            }
            else
            {
                // Each step reads the next property from the previous value. A null value or a
                // missing property anywhere along the path returns null; for example,
                // "Address.Street" with a null Address gives null.
                foreach (String p in propNames)
                {
                    if (obj == null)
                    {
                        return null;
                    }
                    Type type = obj.GetType();
                    PropertyInfo info = type.GetProperty(p);
                    if (info == null)
                    {
                        return null;
                    }
                    obj = info.GetValue(obj, null);
                }
                return obj;
            }
        }
        #endregion

        // This allows you to set property values based on dot chained property path like Address.Street.Number
        #region SetPropValue

        public static void SetPropValue(this object target, String propName, object value)
        {
            String[] propNames = propName.Split('.');

            // Walks every segment but the last to reach the object that owns the final property.
            // Unlike GetPropValue, a null along the way or an unknown name throws.
            for (int i = 0; i < propNames.Length - 1; i++)
            {
                PropertyInfo prop = target.GetType().GetProperty(propNames[i]);
                target = prop.GetValue(target, null);
            }

            PropertyInfo pinf = target.GetType().GetProperty(propNames[propNames.Length - 1]);
            // SetValue does not convert types, so value must already be assignable to the property
            // type; an int given for a string property throws.
            pinf.SetValue(target, value);
        }
        #endregion

        public static Dictionary<string, object> GetDictionaryOfProperties(this object obj, List<Type> listOfTypes)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            Type objType = obj.GetType();
            PropertyInfo[] pInfos = objType.GetProperties();
            foreach (PropertyInfo pInfo in pInfos)
            {
                // Matching is by exact declared type, so a property declared as a base class or
                // interface of a listed type is left out.
                if (listOfTypes.Contains(pInfo.PropertyType))
                {
                    object val = pInfo.GetValue(obj);
                    properties.Add(pInfo.Name, val);
                }
            }
            return properties;
        }
    }
}
