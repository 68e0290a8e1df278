/*
 * Holds a template's product, version and variant and converts between them and a single path-like
 * name. FullName always joins the parts with backslashes, whatever separator was parsed.
 */
using System;

namespace Fenlelio.SolmeRen.Templates
{
    public class DeviceTemplateName
    {
        string m_ProductName;
        public string ProductName
        {
            get { return m_ProductName; }
        }

        string m_Version;
        public string Version
        {
            get { return m_Version; }
        }

        string m_Variant;
        public string Variant
        {
            get { return m_Variant; }
        }

        public string FullName
        {
            get { return string.Format(@"{0}\{1}\{2}", ProductName, Version, Variant); }
        }

        public DeviceTemplateName(string ProductName, string Version, string Variant)
        {
            m_ProductName = ProductName;
            m_Version = Version;
            m_Variant = Variant;
        }

        /// <summary>
        /// Both slash kinds are accepted and empty segments are dropped, so "Widget/2.0\\Basic\"
        /// still gives Widget, 2.0 and Basic. Anything other than exactly three segments throws
        /// ExceptionInvalidTemplateName.
        /// </summary>
        public DeviceTemplateName(string FullName)
        {
            var MyString = FullName.Replace('\\', '/');
            var TemplateNameParts = MyString.Split(new []{'/'}, StringSplitOptions.RemoveEmptyEntries);

            if (TemplateNameParts.Length != 3)
            {
                throw new ExceptionInvalidTemplateName(string.Format(@"Invalid Template Name: {0}", FullName));
            }

            m_ProductName = TemplateNameParts[0];
            m_Version = TemplateNameParts[1];
            m_Variant = TemplateNameParts[2];

        }
    }
}
