/*
 * Declares two callback signatures for a closed form: one takes the FormIdentifier enum, the other
 * a plain int id.
 */
namespace BeldeRen
{
	public delegate void FormClosedEventHandler(FormIdentifier formId);
	public delegate void FormClosed2EventHandler(int formId);
}
