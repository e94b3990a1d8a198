/*
 * Abstract base for time options offering 12-hour, 24-hour or military formats, each labelled with
 * 1 p.m., defaulting to 12-hour.
 */
namespace DesktopDictation.Option
{

/// <summary>
/// Summary description for OptionTimeProperty
/// </summary>
public abstract class OptionTimeProperty : OptionStringProperty {

    public OptionTimeProperty() : base() {
		
       Values = new string[] { "numeric12" , "numeric24" , "military"};
       Choices = new string[] { "1:00 p.m." ,  "13:00" ,  "1300 hours" };
       Value = Values[0];
    }
  };
}
