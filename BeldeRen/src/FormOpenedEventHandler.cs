/*
 * Declares two callback signatures for an opened form: one takes FormIdentifier, the other a plain
 * int id.
 */
namespace BeldeRen
{
	public delegate void FormOpenedEventHandler(FormIdentifier formId);
	public delegate void FormOpened2EventHandler(int formId);
}
