/*
 * Contract for supplying the string value of a named localization parameter.
 */
namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
        string GetParameterValue(string Param);
	}
}
