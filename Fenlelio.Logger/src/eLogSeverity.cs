/*
 * Severity levels; Logger prefixes and counts Warning and Error.
 */
namespace Fenlelio.Logger
{
	public enum eLogSeverity
	{
		Normal = 0x00 ,
		Warning = 0x01 ,
		Error = 0x02
	}
}
