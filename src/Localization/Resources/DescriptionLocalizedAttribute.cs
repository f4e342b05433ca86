/*
 * Attribute for enum fields that names a public static property on a resource class. Description
 * looks that property up by reflection on every read. It returns the key itself when no such
 * property exists, so a wrong key shows as raw text instead of failing.
 */
using System;
using System.Reflection;

namespace Radar.Localization.Resources
{
    /// <summary>
    /// Локализованное описание значения перечисления: строка key из класса ресурсов resourceType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionLocalizedAttribute : Attribute
    {
        private readonly string key;
        private readonly Type resourceType;

        public DescriptionLocalizedAttribute(string key, Type resourceType)
        {
            this.key = key;
            this.resourceType = resourceType;
        }

        public string Description
        {
            get
            {
                var property = resourceType.GetProperty(key, BindingFlags.Public | BindingFlags.Static);
                return property == null ? key : (string) property.GetValue(null, null);
            }
        }
    }
}
