/*
 * Picks the display template for each setting by its runtime type and a group number from 0 to 7.
 * The number is appended to a base resource name, so the XAML must define keys such as
 * "textBoxTemplate0" through "textBoxTemplate7". The seven subclasses differ only in the fixed
 * group number they pass to SelectTemplateX.
 */
using System.Windows;
using System.Windows.Controls;

using Fenlelio.Settings;
using Fenlelio.Settings.SettingTypes;


namespace SettingEditor
{
    public class SettingsTemplateSelectorGroup0 : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 0);
        }
        /// <summary>
        /// Precondition: item is a CSettingBase and container is a ContentPresenter; the hard cast
        /// of container throws otherwise. The type tests run in order and the first match wins, so
        /// CSettingPassword is tested before CSettingString and CSettingInvertBool before
        /// CSettingBool. A setting that matches none of the types keeps "labelBoxTemplate".
        /// </summary>
        public DataTemplate SelectTemplateX(object item, DependencyObject container, int Group)
        {
            CSettingBase setting = item as CSettingBase;
            ContentPresenter presenter = (ContentPresenter)container;
            string templateName = "labelBoxTemplate";

            // In any group above 0, a setting that is not itself a group is hidden. For example, a
            // CSettingString gives "hiddenBoxTemplate3" in group 3 but "textBoxTemplate0" in group
            // 0.
            if (!setting.IsGroup && Group > 0)
                templateName = "hiddenBoxTemplate";
            else if (setting as CSettingList != null)
                templateName = "comboBoxTemplate";
            else if (setting as CSettingPassword != null)
                templateName = "passwordBoxTemplate";
            else if (setting as CSettingString != null)
                templateName = "textBoxTemplate";
            else if (setting as CSettingRatio != null)
                templateName = "ratioBoxTemplate";
            else if (setting as CSettingBitList != null)
                templateName = "comboCheckTemplate";
            else if (setting as CSettingInvertBool != null)
                templateName = "checkBoxInvertTemplate";
            else if (setting as CSettingBool != null)
                templateName = "checkBoxTemplate";
            else if (setting as CSettingAddress != null)
                templateName = "addressTemplate";

            // FindResource searches up from the presenter and throws if the key is absent; the
            // as-cast yields null if the resource is not a DataTemplate.
            return presenter.FindResource(templateName + Group.ToString()) as DataTemplate;
        }
    }

    public class SettingsTemplateSelectorGroup7 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 7);
        }
    }
    public class SettingsTemplateSelectorGroup6 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 6);
        }
    }
    public class SettingsTemplateSelectorGroup5 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 5);
        }
    }
    public class SettingsTemplateSelectorGroup4 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 4);
        }
    }
    public class SettingsTemplateSelectorGroup3 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 3);
        }
    }
    public class SettingsTemplateSelectorGroup2 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 2);
        }
    }
    public class SettingsTemplateSelectorGroup1 : SettingsTemplateSelectorGroup0
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectTemplateX(item, container, 1);
        }
    }
}
