//
// Abstract classes
namespace DesktopDictation.Option
{

  /// <summary>
  /// Summary description for OptionDateProperty
  /// </summary>
  public abstract class OptionDateProperty : OptionStringProperty {
    /// <summary>
    /// Base for date options: fills ten date formats and their sample labels, which subclasses may
    /// replace after this runs.
    /// </summary>
    public OptionDateProperty() {
      Values = new string[] 
      {
        "asDictated" , 
	      "alphaLong" , 
	      "alphaLongNoComma" , 
	      "alphaLongLittleEndian" ,
	      "alphaShort" , 
	      "alphaShortNoComma" , 
	      "alphaOrdinal" , 
	      "alphaOrdinalNoComma" ,
	      "numeric" , 
	      "numericShort"
      };
      // Each label shows the matching Values entry applied to January 1, 1970.
      Choices = new string[] 
      {
	      "As Dictated",
	      "January 1, 1970",
	      "January 1 1970",
	      "1 January 1970",
	      "Jan 1, 1970",
	      "Jan 1 1970",
	      "January 1st, 1970",
	      "January 1st 1970",
	      "1/1/1970",
	      "1/1/70"
      };
      // Defaults to index 1, "alphaLong", not asDictated.
      Value = Values[1];
    }
  }
}
