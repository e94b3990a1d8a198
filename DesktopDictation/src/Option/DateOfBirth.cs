namespace DesktopDictation.Option
{
	/// <summary>
	/// Summary description for DateOfBirth.
	/// </summary>
	public class DateOfBirth : OptionDateProperty
	{
		/// <summary>
		/// Keeps the date presets and their default, the long alphabetic form.
		/// </summary>
		public DateOfBirth() : base()
		{
			Name = "dateOfBirth";
		}
	}
}
