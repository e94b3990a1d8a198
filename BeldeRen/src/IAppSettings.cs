/*
 * Late-bound interface for writing and reading named settings as strings.
 */
using System.Runtime.InteropServices;

namespace BeldeRen
{
	[ComVisible(true), 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
	 Guid("F025BACE-B88D-480b-B608-B64A554D64E5")]
	public interface IAppSettings
	{

		[DispId(1)]
		void set(string setting, string value);

        [DispId(2)]
        string get(string setting);

        /// <summary>
        /// Takes a caller-supplied default value in addition to the setting name.
        /// </summary>
        [DispId(3)]
        string get2(string setting, string defaultValue);
    }
}
