/*
 * A setting marked hidden on construction and labelled Hidden Setting, whose value text is the
 * stored object's ToString; all other behaviour is inherited from CSettingBase.
 */
namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingHidden : CSettingBase
    {
        public override string SettingType => "Hidden Setting";

        public CSettingHidden(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            IsHidden = true;
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }
    }
}
