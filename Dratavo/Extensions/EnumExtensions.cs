/*
 * Gives a display text for an enum value. It prefers the Description attribute of the value's
 * field, then the XmlEnum attribute's Name, and otherwise the value's own name.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Dratavo.Extensions
{
    public static class EnumExtensions
    {
        public static String GetEnumDescription(this Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            
            // Finds the enum member's field by name, so the attributes read below are those on
            // that member.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            var descAttr = fi.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (descAttr != null && descAttr.Length > 0)
            {
                return descAttr[0].Description;
            }
            else
            {
                // Reached only when no DescriptionAttribute is present, so Description always wins
                // if both attributes are set.
                var enumAttr = fi.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
                if (enumAttr != null && enumAttr.Length > 0)
                {
                    return enumAttr[0].Name;
                }
            }

            return value.ToString();
        }
    }
}
