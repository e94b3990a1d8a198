/*
 * Defines an exception type with the three standard Exception constructors, which pass their
 * message and inner exception to the base class.
 */
using System;

namespace DesktopDictation.DictationTarget
{
	public class ApplicationDefaultCommandFailedException : Exception
	{
		public ApplicationDefaultCommandFailedException() {}
		public ApplicationDefaultCommandFailedException(string message) : base(message) {}
		public ApplicationDefaultCommandFailedException(string message, Exception innerException) : base(message, innerException) {}
	}
}
