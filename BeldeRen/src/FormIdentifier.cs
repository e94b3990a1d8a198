/*
 * Numbers the tool forms for COM clients. The values are explicit, so renumbering would change
 * what an id already held by a client means.
 */
using System.Runtime.InteropServices;

namespace BeldeRen
{
	[ComVisible(true), 
	 Guid("B0ECCC43-8AC5-47ae-B524-00CC763A2018")]
	public enum FormIdentifier
	{
		SignIn = 1,
		ChangePass = 2,
        Options = 3,
        Enrollment = 4,
        AppHandlers = 5,
        Commands = 6,
		DomainSelect = 7,
		Dictionary = 8,
		MicSelect = 9,
		MicSensitivity = 10,
		/// <summary>
		/// No member has the value 11; Splash follows MicSensitivity directly at 12.
		/// </summary>
		Splash = 12,
		Feedback = 13,
		MicWizard = 14
	}
}
