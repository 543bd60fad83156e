using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection; 

namespace TALLENEX.StruCam
{
    public static class EnumNamer
    {
        /// <summary>
        /// Retrieves the value of an enum DescriptionAttribute, or the enum's own name if there is no description
        /// attribute. This is very slow (~1ms), so should be used only to convert from enum to
        /// string representation once.
        /// </summary>
        public static string GetEnumName_Slow(Enum value)
        {
            Type type = value.GetType();

            // A value with no member of its own, such as combined flags, gives its text.
            string name = Enum.GetName(type, value);
            if (name == null)
                return value.ToString();

            // Get the attribute
            DescriptionAttribute[] attributes = (DescriptionAttribute[])
                type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);

            // If there's an attribute, return its description.
            if (attributes.Length == 0)
                return value.ToString();
            else
                return attributes[0].Description;
        }


        /// <summary>
        /// Unlike the slow version, this returns null for members that have no DescriptionAttribute
        /// instead of returning the member name. The static cache is not locked, so concurrent
        /// first calls may race.
        /// </summary>
        public static string GetEnumName_Caching(Enum value)
        {
            Type type = value.GetType();

            Dictionary<Enum, string> dict;
            // Try to find the dictionary for this particular enum type
            if (mEnumNames.ContainsKey(type))
            {
                dict = mEnumNames[type];
            }

            // Nothing cached, so generate it
            else
            {
                dict = new Dictionary<Enum, string>();

                foreach (string name in Enum.GetNames(type))
                {
                    FieldInfo field = type.GetField(name);
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])
                        field.GetCustomAttributes(typeof(DescriptionAttribute), false);

                    Enum enumValue = field.GetValue(null) as Enum;

                    // Cache that Enum
                    if (attributes.Length != 0)
                    {
                        // Enum members with the same underlying value would cause Add to throw on
                        // a duplicate key.
                        dict.Add(enumValue, attributes[0].Description);
                    }

                }

                // Add it to the cache
                mEnumNames.Add(type, dict);
            }

            if (dict.ContainsKey(value))
                return dict[value];

            return null;
        }

        static Dictionary<Type, Dictionary<Enum, string>> mEnumNames = new Dictionary<Type,Dictionary<Enum,string>>(); 
    }

}
