/*
 * Option sets for row and column sizing and for data handling.
 */
namespace ScpXmlCreator
{
	enum RowColumnSizeHandling
	{
		DoNotAdjust,
		AutoAdjust,
		WriteActualSizes
	}

	enum DataHandling
	{
		UserDefined,
		SystemDefined,
		SkipLabels,
		ActualValues
	}
}
