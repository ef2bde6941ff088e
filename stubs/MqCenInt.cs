// Stand-in for the product's MqCenInt type library's SQL where helper interface, which is not on
// this machine; MqSQL10.CMqSQLWhereHelper implements it.
namespace MqCenInt
{
    public interface IMqSQLWhereHelper
    {
        string FormatValue(string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue);
        string FormatColumn(string sqlColumn, int dataType, int executionProviderType);
        string FormatCondition(string sqlColumn, string operatorValue, string valueString, int dataType, int executionProviderType, bool choiceFieldsByValue);
    }
}
