using System;
using System.Runtime.InteropServices;
namespace FluencyDirect.TextControlServer
{
	/// <summary>
	/// Interface that allows clients to create a new text control.
	/// </summary>
	[Guid("70329307-CA1C-4ADC-A845-20E3056D990A")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITextControlServer
	{
		/// <summary>
		/// Creates a new text control for the specified control name
		/// and returns it.
		/// </summary>
		/// <param name="name">client defined name used to distinguish between text controls</param>
		/// <returns>instance of an ITextControl to catch events</returns>
		ITextControl RegisterTextControl(string name);

		/// <summary>
		/// Determines if the text control with the specified session ID is registered and still
		/// active.
		/// </summary>
		/// <param name="sessionId">session ID</param>
		/// <returns>true if text control with the given session ID is register and still active; otherwise, returns false</returns>
		bool IsTextControlRegistered(string sessionId);

		/// <summary>
		/// Gets the text control with the specified session ID.
		/// </summary>
		/// <param name="sessionId">session ID</param>
		/// <returns>text control with the given session ID, or null if text control is not registered</returns>
		ITextControl GetTextControl(string sessionId);
	}
}
