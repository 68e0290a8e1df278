/*
 * Holds one on/off UseDependencies option, whose Category and Description attributes give it a
 * group name and help text.
 */
using System.Windows;
using System.Windows.Controls;
using Fenlelio.Settings;

namespace SettingEditor
{
    public class OptionsClass
    {
        private bool _UseDependencies;
        [System.ComponentModel.Category("Use Dependencies")]
        [System.ComponentModel.Description("Toggles Dependencies On/Off")]
        public bool UseDependencies { get { return _UseDependencies; } set { _UseDependencies = value; } }
    }
}
